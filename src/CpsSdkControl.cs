/// <summary>
/// The name the native callback uses for the tracking SDK (CpsSdkModel in CpsKey.cs).
/// </summary>
public class CpsSdkControl
{
    public static CpsSdkModel Instance
    {
        get { return CpsSdkModel.Instance; }
    }
}
