namespace ZenreNex
{
    //Added for VRF and MiniSplit project  
    public enum ProjectType
    {
        VRF,MiniSplit
    }
}
