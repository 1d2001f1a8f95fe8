/*
 * Comparison kinds passed with a version to General.Compare when assemblies are matched.
 */
namespace ValraLin.FrameWork
{
    /// <summary>
    /// Comparision operator
    /// </summary>
    public enum DsComparision
    {
        Less = -2,
        LessEqual = -1,
        Equal = 0,
        GreaterEqual = 1,
        Greater = 2,
        NotEqual = int.MaxValue
    }
}
