/*
 * A single chart operation, run once through InvokeFun.
 */
namespace ChartsCommon.ChartSystem.Functions
{
    public interface ICFunction
    {
        void InvokeFun();
    }
}
