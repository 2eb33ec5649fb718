namespace BRINENOR.EngineComponents.UserInterface.Controls
{
	using System;
	using System.Windows.Forms;
	using System.Drawing;
	using System.ComponentModel;
 
	public class RollupPanel : Panel
	{		
		/// <summary>
		/// The sign is the direction the height moves on each animation tick. A magnitude of 2
		/// means the panel is at rest and 1 means it is moving.
		/// </summary>
		private int mState = 2; //-2 = Rollup, -1 = RollingUp, 1 = RollingDown, 2 = Rolldown
		private int mSpeed = 10;
		private int mMinHeight = 20;
		
		private Timer mTimer;

		private Size mDesignSize;

		protected override void OnHandleCreated(EventArgs e)
		{ 
			base.OnHandleCreated(e);
			
			//We check if it's in DesignMode as we don't want it to constantly roll in design mode 
			if (!this.DesignMode)
			{
				if (mTimer == null)
				{
					mTimer = new Timer();
					mTimer.Interval = 250;
					mTimer.Tick += new EventHandler(mTimer_Tick);
					mTimer.Enabled = true;

					//Rollup
					mState = -2;
					// Starts collapsed. A height of 0 is below the minimum, so setHeight clamps it
					// to the larger of MinimumSize.Height and MinHeight and marks the panel rolled
					// up.
					setHeight(0);	
				}
				else	
				{
					mTimer.Enabled = false;
					mTimer.Tick -= new EventHandler(mTimer_Tick);
					mTimer.Dispose();
					mTimer = null;
				} //if
			}
			else
			{
				if (mTimer != null)
				{
					mTimer.Enabled = false;
					mTimer.Tick -= new EventHandler(mTimer_Tick);
					mTimer.Dispose();
				} //if				
			} //if
		} //OnHandleCreated

		protected override void OnHandleDestroyed(EventArgs e)
		{
			base.OnHandleDestroyed(e);

			if (mTimer != null)
			{
				mTimer.Enabled = false;
				mTimer.Tick -= new EventHandler(mTimer_Tick);
				mTimer.Dispose();
				mTimer = null;
			} //if
		} //OnHandleDestroyed

		protected void mTimer_Tick(object sender, EventArgs e)
		{
			Point clientPosition = this.PointToClient(Control.MousePosition);
			// The hit test uses the current size, so a rolled-up panel reacts only to the mouse
			// over its collapsed strip.
			bool mouseClientPositionInPage = clientPosition.X >= 0 && clientPosition.X < this.Width && clientPosition.Y >= 0 && clientPosition.Y < this.Height;

			//Roll down if the user move the mouse over it and is rollup
			if ((mState < 0) && mouseClientPositionInPage) mState = 1;

			//RollUp if the user moved the mouse away
			else if ((mState > 0) && (!mouseClientPositionInPage)) mState = -1;
                        
			// While moving, the timer ticks every 15 ms and the height changes by Speed pixels.
			// With Speed 10, going from 20 to 200 takes 18 ticks. At rest it only polls every 250
			// ms.
			if (Math.Abs(mState) == 1) 
			{
                mTimer.Interval = 15;
				setHeight(this.Size.Height + (mState * mSpeed)); 
			}
			else
			{
				mTimer.Interval = 250;
			} //if
		} //mTimer_Tick

		#region Private Methods

		/// <summary>
		/// Sets the height of the control and handles the minimum
		/// height as well as raising the events.
		/// </summary>
		/// <param name="height"></param>
		private void setHeight(int height)
		{			
			if (height > mDesignSize.Height)
			{
				mState = 2;
				height = mDesignSize.Height;
			}
			else if (height < MinimumSize.Height || height < mMinHeight)
			{
				mState = -2;
				height = Math.Max(this.MinimumSize.Height, mMinHeight);
			} //if
			
			//Finally change the size
			base.Size = new Size(Width, height);
		} //setHeight

		#endregion

		#region Properties

		/// <summary>
		/// Changes the size of the panel, but not if it's rolled up or down.
		/// </summary>
		public new Size Size
		{
			get { return base.Size; }
			set
			{
				// Only a size set while at rest becomes the roll-down height. Animation writes
				// base.Size and leaves it alone.
				if (Math.Abs(mState) == 2) mDesignSize = value;
				base.Size = value;
			}
		} //Size

		[DefaultValue(10)]
		public int Speed
		{			
			get { return mSpeed; }
			set 
			{
				if (value < 1) throw new ArgumentOutOfRangeException();

				mSpeed = value;
			}
		} //Speed

		[DefaultValue(20)]
		public int MinHeight
		{			
			get { return mMinHeight; }
			set
			{
				if (value < 1) throw new ArgumentOutOfRangeException();

				mMinHeight = value;
			}
		} //MinHeight

		#endregion

	} //RollupPanel
}
