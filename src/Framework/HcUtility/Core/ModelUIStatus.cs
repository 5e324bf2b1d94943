namespace HcUtility.Core
{
    /// <summary>
    /// The status a screen gives a model, as ModelObjectBase.ModelUIStatus holds it in text:
    /// I added, E edited, D deleted.
    /// </summary>
    public enum ModelUIStatus
    {
        I,
        E,
        D
    }
}
