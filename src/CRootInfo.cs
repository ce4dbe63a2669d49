/// <summary>
/// Pairs a root step with an index number, and its implicit bool conversion is true for any
/// non-null instance, so it can be tested with if (info).
/// </summary>
public class CRootInfo
{
    public CRootInfo() { }
    
    public CRootInfo(int pRootstep, int pIndexno) : this()
    {
        RootStep = pRootstep;
        IndexNo = pIndexno;
    }

    public int RootStep { get; set; }
    public int IndexNo { get; set; }

    public static implicit operator bool(CRootInfo pRootinfo)
    {
        return !(pRootinfo == null);
    }
}
