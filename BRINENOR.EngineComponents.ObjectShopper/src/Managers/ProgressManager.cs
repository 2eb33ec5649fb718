/*
 * Drives a DevExpress progress bar from a count of steps: Init shows the bar and sets the expected
 * total, each PublishProgress call advances it proportionally, and PublishComplete hides it. All
 * UI changes go through WithInvoke.
 */
using DevExpress.XtraEditors;
using BRINENOR.EngineComponents.ObjectShopper.Extensions.Common;

namespace BRINENOR.EngineComponents.ObjectShopper.Managers
{
	public class ProgressManager
	{
		private ProgressBarControl progressBar;
		private int total;
		private int index;
		private bool initialized;

		public ProgressManager(ProgressBarControl progressBar)
		{
			this.progressBar = progressBar;
		}

		public int Total
		{
			get { return total; }
		}

		public void Init(int totalProgress)
		{
			// A second Init before PublishComplete is ignored, so total and index are not reset.
			if (initialized)
				return;

			total = totalProgress;
			index = 0;

			initialized = true;

			this.progressBar.WithInvoke(() =>
			{
				this.progressBar.Position = this.progressBar.Properties.Minimum;
				this.progressBar.Visible = true;
			});
		}

		public void PublishProgress()
		{
			index++;

			// A total of zero keeps the bar at its minimum and avoids dividing by zero.
			if (total == 0 || index == 0)
				this.progressBar.WithInvoke(() => this.progressBar.Position = this.progressBar.Properties.Minimum);
			else if (index > total)
			{
				this.progressBar.WithInvoke(() => this.progressBar.Position = this.progressBar.Properties.Maximum);
				PublishComplete();
			}
			else
			{
				// With Maximum 100, total 4 and index 2, the position is 100 * 2 / 4 = 50, using
				// integer division.
				this.progressBar.WithInvoke(() => this.progressBar.Position = this.progressBar.Properties.Maximum * index / total);
				this.progressBar.WithInvoke(() => this.progressBar.Refresh());
			}
		}

		public void PublishComplete()
		{
			initialized = false;
			this.progressBar.WithInvoke(() => this.progressBar.Visible = false);
		}
	}
}
