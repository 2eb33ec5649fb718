/*
 * Keeps the CHState passed to the constructor in a read-only field.
 */
using ChartsCommon.Classes;
using ChartsCommon.ChartSystem.Functions;
namespace ChartsCommon.ChartSystem.Functions.Template {
    public partial class CreateOrApply : ICFunction {
        /// <summary>
        /// Assigned only in the constructor and never reassigned.
        /// </summary>
        readonly CHState _state;

        public CreateOrApply(CHState state) {
            _state = state;
        }
    }
}
