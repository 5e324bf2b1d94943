namespace HcUtility.Comm
{
    /// <summary>
    /// What a save does with a model object. The spellings the callers use for the same
    /// operation share one value.
    /// </summary>
    public enum DbOperationType
    {
        None = 0,

        Insert = 1,
        Add = Insert,
        ADD = Insert,
        add = Insert,
        INSERT = Insert,
        Create = Insert,
        AddNew = Insert,
        New = Insert,
        SaveAdd = Insert,
        DbotIns = Insert,
        DbOper_Add = Insert,
        DbCreate = Insert,
        DB_SAVE_ADD = Insert,
        OP_ADD = Insert,
        Changed_ByNew = Insert,

        Update = 2,
        UPDATE = Update,
        Edit = Update,
        edit = Update,
        Modify = Update,
        modify = Update,
        MODIFY = Update,
        Upd = Update,
        DbotUpd = Update,
        DbOper_Update = Update,
        DB_SAVE_UPDATE = Update,
        OP_EDIT = Update,
        Changed_ByModified = Update,

        Delete = 3,
        DELETE = Delete,
        delete = Delete,
        Del = Delete,
        DB_SAVE_DELETE = Delete,
        OP_DELETE = Delete,
        Changed_ByDelete = Delete
    }
}
