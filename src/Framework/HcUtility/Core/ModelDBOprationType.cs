namespace HcUtility.Core
{
    /// <summary>
    /// In which statements a [ModelDB] column takes part when a model is saved. The models name the
    /// same few meanings in many spellings; each spelling shares the value of its meaning.
    /// </summary>
    [System.Flags]
    public enum ModelDBOprationType
    {
        /// <summary>Not a column of the table.</summary>
        None = 0,
        Nothing = None,
        字女 = None,

        /// <summary>Written when the row is added, never changed by an update.</summary>
        Insert = 1,
        /// <summary>Read, and given when the row is added (the owner, the creator), never changed by an update.</summary>
        ReadOnly = Insert | 4,
        LikeString = ReadOnly,
        // a client's company (CORPID) and its enterer (OPNAME, OPTIME), which MsExchangesUnit's Save gives a new client
        ReadOnlyRetrieve = ReadOnly,
        insert = Insert,
        INSERT = Insert,
        Add = Insert,
        T_Add = Insert,
        ULAdd = Insert,
        在添加时使用 = Insert,
        InsertNoUpdate = Insert,
        NotUpdate = Insert,
        NoChange = Insert,
        InsertOnly = Insert,
        INSERTONLY = Insert,
        OnlyInsert = Insert,
        AddOnly = Insert,
        OnlyAddItem = Insert,
        New = Insert,
        GetNew = Insert,
        GETNEW = Insert,
        CreateTimeOnly = Insert,
        AllOrOnlyInsert = Insert,
        GuidInsert = Insert,
        Guid = Insert,
        Condition = Insert,
        CONDITION = Insert,
        Related = Insert,
        JoinKey = Insert,
        RefNameString = Insert,
        Insert_Where = Insert,

        /// <summary>Written by an update, left out when the row is added.</summary>
        Update = 2,
        update = Update,
        UPDATE = Update,
        UPDATE_ONLY = Update,
        OModified = Update,
        QueryAndUpdate = Update,
        Update_Where = Update,
        UpdateDel = Update,

        /// <summary>Read only: never written.</summary>
        Select = 4,
        select = Select,
        sel = Select,
        Query = Select,
        QUERY = Select,
        OnlyQueryOrSelect = Select,
        SelectOnly = Select,
        ModelMode_Select = Select,
        OnlyNotInsertAndUpdate = Select,
        Not = Select,
        SelectNeeded = Select,
        SelectIf = Select,
        FilterString = Select,
        GREATER = Select,

        /// <summary>Finds the row for an update or a delete.</summary>
        Where = 8,
        WHERE = Where,
        SpecialWhere = Where,
        Equal = Where,
        EQ = Where,
        EqualsAnd = Where,
        PKWhere = Where,
        PrimaryWhere = Where,
        Delete = Where,

        /// <summary>Filled by the database (identity): never written.</summary>
        Identity = 16,
        IDENTITY = Identity,
        IsAutoIncrement = Identity,
        Auto = Identity,
        Increment = Identity,
        AutoCreateByKeyID = Identity,
        ReturnKey = Identity,

        /// <summary>A key that the code numbers itself (the vouchers' ORDNO, the cashier sets' GID): written when the row is added, read and matched.</summary>
        Increase = Insert | Select | Where,

        /// <summary>Every statement: inserted, updated and read.</summary>
        All = Insert | Update | Select,
        ALL = All,
        /// <summary>A column that the lists also filter by (op_apply_service's STATUS): stored and changed like any other; a key only where IsPrimary says so.</summary>
        SelectWhere = All,
        ReadOnly_Insert_Update = All,
        AllAble = All,
        AllOprationType = All,
        O_ALL = All,
        AnyOpration = All,
        CRUD = All,
        BothDIU = All,
        INSRT_UPDATE_SELECT_DELETE = All,
        Both = All,
        ReadWrite = All,
        InsertUpdateSelect = All,
        IN_UP_SE = All,
        SaveAndQuery = All,
        Operable = All,
        Save = All,
        SAVE = All,
        InsertAndUpdate = All,
        InsertUpdate = All,
        INSERT_UPDATE = All,
        IN_US = All,
        CU = All,
        String = All,
        DirtString = All,
        DateTime = All,
        NotNull = All,
        Required = All,
        Prerequisites = All,
        Parameter = All,
        Input = All,
        ForInput = All,
        AntiSQLOpretation = All,
        Substr = All,
        SPLIT = All,
        WAIL = All,
        CSR = All,
        SysFlag = All,
        IgnoreInGetFromForm = All,
        NowTime = All,
        Show = All,
        View = All,
        ModelMode_Insert = All,
        ModelMode_Update = All,
        // written when the row is added and when it is updated (ValreRelPcHead's enterer, LrDate, yard names, statuses)
        Modified = All,

        /// <summary>Every statement; a key still empty when its row is added takes the current time, as a double.</summary>
        CurrentTime_Double = All | 32,

        /// <summary>The key: written when the row is added, finds it afterwards.</summary>
        Primary = Insert | Select | Where,
        PrimaryKey = Primary,
        Primarykey = Primary,
        PKey = Primary,
        Key = Primary,
        KeyPK = Primary,
        OnlyKey = Primary,
        IsPrimaryKey = Primary,
        PRIMARY_KEY = Primary,
        DbOpr_Primary_key = Primary,
        T_Primary = Primary,
        PrimaryField = Primary,
        DB_PrimaryKey = Primary,
        将字段作为Primary的Key = Primary,
        Table_PKEY = Primary,
        PrimaryOper = Primary,
        SearchPrimary = Primary,
        UpdateAndIsPrimary = Primary,
        InsertEqUpdatePrimaryKey = Primary,
        PrimaryKeyFixup = Primary,
        PrimaryKeyNumberString = Primary,
        DBPrimaryKeyAbleToStringAndSetValue = Primary,
        PrimaryAndReserveAndNoSetValue = Primary,
        KeyHasValue = Primary,
        UpdateAndWhereFlag = Primary,

        /// <summary>A column the record is given when it is added (its link, creator, company), read afterwards.</summary>
        AttributeColumn = Insert | Select,

        /// <summary>An identity key: filled by the database, finds the row afterwards.</summary>
        PrimaryIdentity = Identity | Select | Where,
        PrimaryAuto = PrimaryIdentity
    }
}
