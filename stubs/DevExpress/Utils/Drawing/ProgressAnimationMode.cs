// Stand-in for DevExpress's ProgressAnimationMode: how a marquee bar moves.
namespace DevExpress.Utils.Drawing
{
    public enum ProgressAnimationMode
    {
        Cycle,
        PingPong
    }
}
