/*
 * Contract for a chart with a work and temp directory, allocated and released.
 */
namespace ChartsCommon.ChartSystem.Chart
{
    interface IAllocatable
    {
        string CRTXNAME { get; }
        string WorkDir{ get; set; }
        string TempDir { get; set; }
        void Allocate();
        void Deallocate();
    }
}
