/*
 * Applies a chart command that turns on one axis title, makes it bold and moves it along its axis
 * relative to the plot area. The "val" attribute gives an axis group and an axis letter (such as
 * "primary,x"), "pos" gives the placement, and "IsRe" set to "1" limits the change to axes that
 * already have a title. For chart types in Flipped, the x and y letters swap between category and
 * value axes. Once the title is placed, the command goes into the state's history under a slot
 * chosen by axis group and type.
 */
using System;
using System.Collections.Generic;
using ChartsCommon.Classes;
using Microsoft.Office.Core;


namespace ChartsCommon.ChartSystem.Functions.Axis_Title
{

	public class AxisTitlePos : ICFunction
	{
		private readonly CHState _state;

		/// <summary>
		/// For these types the code maps an "x" request to the value axis and a "y" request to the
		/// category axis.
		/// </summary>
		private static readonly HashSet<XlChartType> Flipped = new HashSet<XlChartType>
		{
			XlChartType.xl3DBarClustered,
			XlChartType.xl3DBarStacked,
			XlChartType.xl3DBarStacked100,
			XlChartType.xlBarClustered,
			XlChartType.xlBarOfPie,
			XlChartType.xlBarStacked,
			XlChartType.xlBarStacked100,
			XlChartType.xlConeBarClustered,
			XlChartType.xlConeBarStacked,
			XlChartType.xlConeBarStacked100,		
			XlChartType.xlCylinderBarClustered,
			XlChartType.xlCylinderBarStacked100,
			XlChartType.xlCylinderBarStacked,
			XlChartType.xlPyramidBarClustered,
			XlChartType.xlPyramidBarStacked,
			XlChartType.xlPyramidBarStacked100,
		};
		public AxisTitlePos( CHState state )
		{
		    _state = state;
		}

		public void InvokeFun()
		{
		    var attribute = _state.Cmd.Attribute( "val" );
			var val = attribute == null ? null : attribute.Value;
		    
		    if ( val == null )
				return;
		    var attribute1 = _state.Cmd.Attribute( "pos" );
			var position = attribute1 == null ? null : attribute1.Value;
		    
		    if ( position == null )
				return;

            // Needs at least two comma-separated parts; any group other than "primary" (ignoring
            // case) selects the secondary group.
            var sp = val.Split( ',' );
			dynamic chart = _state.ActiveChart.Chart;
            XlChartType chartType = (XlChartType)(int)chart.ChartType;
            XlAxisGroup axisGroup = sp[0].Equals( "primary", StringComparison.OrdinalIgnoreCase )
                                        ? XlAxisGroup.xlPrimary
                                        : XlAxisGroup.xlSecondary;
            bool flip = Flipped.Contains( chartType );
            XlAxisType axisType = flip ? sp[1].Equals( "x", StringComparison.OrdinalIgnoreCase ) ? XlAxisType.xlValue : XlAxisType.xlCategory :
	            sp[1].Equals( "x", StringComparison.OrdinalIgnoreCase ) ? XlAxisType.xlCategory : XlAxisType.xlValue;
            dynamic axis = null;
			// If Axes throws for a missing axis, the exception is swallowed and the method returns
			// without changing anything.
			try
			{
                axis = chart.Axes( axisType, axisGroup );
			}
			catch
			{
				
			}

			if ( axis == null )
                return;

            // Worked from the unflipped axisType: 0 is primary category, 1 primary value, 2
            // secondary category and 3 secondary value; these become history slots 2 to 5 at the
            // end.
            int chartPart;
            if( axisGroup == XlAxisGroup.xlPrimary && axisType == XlAxisType.xlCategory )
			{
                chartPart = 0;
            }
            else if ( axisGroup == XlAxisGroup.xlPrimary )
            {
                chartPart = 1;
            }
            else if( axisType == XlAxisType.xlCategory )
            {
                chartPart = 2;
            }
            else
			{
                chartPart = 3;
            }
			bool re = ( _state.Cmd.Attribute( "IsRe" ) != null && _state.Cmd.Attribute( "IsRe" ).Value == "1" );

			// In re-apply mode an axis without a title stays without one.
			if ( re && !axis.HasTitle )
				return;

            axis.HasTitle = true;


            var title = axis.AxisTitle;
            var font = title.Font;
            font.Bold = true;
            
            // "bottom" and "top" are treated as "left" and "right", so only two edge cases need
            // handling.
            if ( position == "bottom" )
				position = "left";
            else if ( position == "top" )
				position = "right";

            // After this swap, xlCategory means the axis the letter "x" named. For example,
            // "primary,x" on xlBarClustered became xlValue above and is xlCategory again here, so
            // its title is moved with Left.
            if ( flip )
                axisType = axisType == XlAxisType.xlCategory ? XlAxisType.xlValue : XlAxisType.xlCategory;

            // Starting from automatic keeps the coordinate that is not set below at its default.
            title.Position = XlChartElementPosition.xlChartElementPositionAutomatic;

            // "center" leaves the automatic position, and any unknown value goes to the default
            // case.
            switch ( position )
            {
                case "left":
				    if ( axisType == XlAxisType.xlCategory )
				    {
					    title.Left = chart.PlotArea.Left;
				    }
				    else
				    {
					    // Lines the title's bottom up with the plot area's bottom.
					    title.Top = chart.PlotArea.Top + chart.PlotArea.Height - title.height;
				    }
                break;

                case "center":
                break;
				    
				default:
                    if ( axisType == XlAxisType.xlCategory )
					    title.Left = chart.PlotArea.Left + chart.PlotArea.Width - title.Width;
                    else
					    title.Top = chart.PlotArea.Top;
                break;
			    
            }
            title.IncludeInLayout = true;
			if( chartPart == 0 )
				_state.AddCommandToHistory( 2, _state.Cmd );
			else if( chartPart == 1 )
				_state.AddCommandToHistory( 3, _state.Cmd );
			else if( chartPart == 2 )
				_state.AddCommandToHistory( 4, _state.Cmd );
            else
				_state.AddCommandToHistory( 5, _state.Cmd );
        }


	}

}
