/*
 * Event handlers on the HermesView form that keep the gating and acquisition controls consistent
 * and push their values on. The handlers cover signed data ranges, dual and triple fine gates,
 * multi-sync frame stepping, three coarse gates and subarray rows. Most handlers follow the same
 * pattern: adjust other controls' Enabled, Checked, Minimum and Maximum, clamp the fine-gate
 * values into two budgets, then call UpdateDualGateSetting, UpdateTripleGateSetting,
 * UpdateCoarseGateSetting or sendCommandsBPProcess. Label text is then refreshed from bp.ok, and
 * several handlers skip that refresh in demo_mode. The controls themselves hold the state, and
 * setting a CheckBox's Checked or a NumericUpDown's Value from code raises that control's own
 * handler, so handlers run nested inside one another.
 */
using System;
using System.Globalization;
using System.Windows.Forms;

namespace HermesView
{
	public partial class HermesView : Form
	{
		/// <summary>
		/// Switches the min/max value pickers of c2 and c3 between a signed range (-32768 to
		/// MAX_IM16BIT) and an unsigned range (0 to MAX_IM8BIT). Each of c2 and c3 is only touched
		/// when it is non-null. NumericUpDown keeps Minimum ≤ Maximum and clamps Value into the new
		/// range, so existing picks outside it are pulled in.
		/// </summary>
		private void cbSignedData_CheckedChanged(object sender, EventArgs e)
		{
			// Runs before the ranges are changed and whether or not c2 or c3 exist.
			this.sendCommandsBPProcess();
			if (this.c2 != null)
			{
				if (this.cbSignedData.Checked)
				{
					this.c2.udMaxValue.Maximum = MAX_IM16BIT;
					this.c2.udMaxValue.Minimum = -32768;
					this.c2.udMinValue.Maximum = MAX_IM16BIT;
					this.c2.udMinValue.Minimum = -32768;
				}
				else
				{
					this.c2.udMaxValue.Maximum = MAX_IM8BIT;
					this.c2.udMaxValue.Minimum = decimal.Zero;
					this.c2.udMinValue.Maximum = MAX_IM8BIT;
					this.c2.udMinValue.Minimum = decimal.Zero;
				}
			}
			if (this.c3 != null)
			{
				if (this.cbSignedData.Checked)
				{
					this.c3.udMaxValue.Maximum = MAX_IM16BIT;
					this.c3.udMaxValue.Minimum = -32768;
					this.c3.udMinValue.Maximum = MAX_IM16BIT;
					this.c3.udMinValue.Minimum = -32768;
				}
				else
				{
					this.c3.udMaxValue.Maximum = MAX_IM8BIT;
					this.c3.udMaxValue.Minimum = decimal.Zero;
					this.c3.udMinValue.Maximum = MAX_IM8BIT;
					this.c3.udMinValue.Minimum = decimal.Zero;
				}
			}
		}

		/// <summary>
		/// Dual-gate mode excludes FLIM, single gate and triple gate. Unchecking those boxes runs
		/// their own handlers first. cbGate3En's else branch re-enables cbGate2En and the counters
		/// and disables udLen2 and udGap1, which is why the dual-gate enable block below must come
		/// after these three checks.
		/// </summary>
		private void cbGate2En_CheckedChanged(object sender, EventArgs e)
		{
			if (this.cbGate2En.Checked && this.cbFLIM.Checked)
			{
				this.cbFLIM.Checked = false;
			}
			if (this.cbGate2En.Checked && this.cbGate1En.Checked)
			{
				this.cbGate1En.Checked = false;
			}
			if (this.cbGate2En.Checked && this.cbGate3En.Checked)
			{
				this.cbGate3En.Checked = false;
			}
			if (this.cbGate2En.Checked)
			{
				// With gating on, the advanced integration floor scales with the counter count;
				// otherwise it falls back to MIN_FRAME_ADV.
				this.hbHwIntegAdv.Minimum = OKelly.MIN_FRAME * (int)this.udNcounters.Value;
				this.sendCommandsBPProcess();
			}
			else
			{
				this.hbHwIntegAdv.Minimum = OKelly.MIN_FRAME_ADV;
			}
			if (this.cbGate2En.Checked)
			{
				this.udShift1.Enabled = true;
				this.udLen1.Enabled = true;
				this.udGap1.Enabled = true;
				this.udLen2.Enabled = true;
				this.cbCounter2.Checked = true;
				this.cbCounter3.Checked = false;
				this.lFLIMbin.Visible = true;
				this.cbEnDTC.Checked = false;
				this.cbGate1En.Enabled = false;
				this.cbGate3En.Enabled = false;
				// In dual mode the gap between the two gates may not drop below 100; outside it
				// the gap floor is 0.
				this.udGap1.Minimum = 100m;
				this.cbCounter2.Enabled = false;
				this.cbCounter3.Enabled = false;
			}
			else
			{
				this.udLen2.Enabled = false;
				this.udGap1.Enabled = false;
				this.lFLIMbin.Visible = false;
				this.cbGate1En.Enabled = true;
				this.cbGate3En.Enabled = true;
				this.udGap1.Minimum = decimal.Zero;
				this.cbCounter2.Enabled = true;
				this.cbCounter3.Enabled = true;
			}
			// Recomputes the integration label because the Minimum change above can move
			// hbHwIntegAdv.Value.
			this.lHwIntegAdv.Text = this.FormatNumber(this.hbHwIntegAdv.Value * OKelly.CLK_PER);
			// First budget: shift + len1×10 + gap1 must not exceed 400, since lengths count ten
			// times as much as shift and gap. If it does, len1 is reset to 10 and shift gets the
			// rest; for example gap1 = 100 gives shift = 400 − 100 − 100 = 200. The ValueChanged
			// handlers are detached so these programmatic writes do not re-enter them.
			if (this.udShift1.Value + this.udLen1.Value * 10m + this.udGap1.Value > 400m)
			{
				this.udShift1.ValueChanged -= new EventHandler(this.udShift_ValueChanged);
				this.udLen1.ValueChanged -= new EventHandler(this.udLen_ValueChanged);
				this.udLen1.Value = 10m;
				this.udShift1.Value = 400m - this.udGap1.Value - this.udLen1.Value * 10m;
				this.udShift1.ValueChanged += new EventHandler(this.udShift_ValueChanged);
				this.udLen1.ValueChanged += new EventHandler(this.udLen_ValueChanged);
			}
			// Second budget: len1 + len2 + gap1/10 ≤ 90. len1 absorbs any excess; for example len2
			// = 40 and gap1 = 200 give len1 = 90 − 20 − 40 = 30.
			if (this.udLen1.Value + this.udLen2.Value + this.udGap1.Value / 10m > 90m)
			{
				this.udLen1.ValueChanged -= new EventHandler(this.udLen_ValueChanged);
				this.udLen1.Value = 90m - this.udGap1.Value / 10m - this.udLen2.Value;
				this.udLen1.ValueChanged += new EventHandler(this.udLen_ValueChanged);
			}
			// Values are cast to int, so any fractional part of a picker is dropped before
			// reaching the hardware settings.
			this.UpdateDualGateSetting(this.cbGate2En.Checked, (int)this.udShift1.Value, (int)this.udLen1.Value, (int)this.udLen2.Value, (int)this.udGap1.Value);
			if (!this.demo_mode)
			{
				// Width labels are 20 × GetGate(channel, length) / 100 ns, and delay and gap are
				// GateBinWidth × value / 1000 ns. For example, if GetGate returned 250 the label
				// would read 50.00 ns. The block is skipped in demo_mode because it reads bp.ok.
				this.lLength1.Text = "Width1 % = " + (20.0 * ((double)this.bp.ok.GetGate(1, (short)this.udLen1.Value) / 100.0)).ToString("F2", CultureInfo.CurrentUICulture) + " ns";
				this.lLength2.Text = "Width2 % = " + (20.0 * ((double)this.bp.ok.GetGate(2, (short)this.udLen2.Value) / 100.0)).ToString("F2", CultureInfo.CurrentUICulture) + " ns";
				this.lDelay1.Text = "Delay ‰ = " + (this.bp.ok.GateBinWidth * (double)this.udShift1.Value / 1000.0).ToString("N1", CultureInfo.CurrentUICulture) + " ns";
				this.lGap1.Text = "Gap1 ‰ = " + (this.bp.ok.GateBinWidth * (double)this.udGap1.Value / 1000.0).ToString("N1", CultureInfo.CurrentUICulture) + " ns";
			}
		}

		/// <summary>
		/// Triple-gate counterpart of cbGate2En_CheckedChanged: it clears FLIM, single and dual
		/// gate, whose handlers run nested before the triple-gate enables below. It also checks
		/// both extra counters and enables the third length and second gap.
		/// </summary>
		private void cbGate3En_CheckedChanged(object sender, EventArgs e)
		{
			if (this.cbGate3En.Checked && this.cbFLIM.Checked)
			{
				this.cbFLIM.Checked = false;
			}
			if (this.cbGate3En.Checked && this.cbGate1En.Checked)
			{
				this.cbGate1En.Checked = false;
			}
			if (this.cbGate3En.Checked && this.cbGate2En.Checked)
			{
				this.cbGate2En.Checked = false;
			}
			if (this.cbGate3En.Checked)
			{
				// Same integration floor rule as the dual-gate handler.
				this.hbHwIntegAdv.Minimum = OKelly.MIN_FRAME * (int)this.udNcounters.Value;
				this.sendCommandsBPProcess();
			}
			else
			{
				this.hbHwIntegAdv.Minimum = OKelly.MIN_FRAME_ADV;
			}
			if (this.cbGate3En.Checked)
			{
				this.udShift1.Enabled = true;
				this.udLen1.Enabled = true;
				this.udGap1.Enabled = true;
				this.udLen2.Enabled = true;
				this.udLen3.Enabled = true;
				this.udGap2.Enabled = true;
				this.cbCounter2.Checked = true;
				this.cbCounter3.Checked = true;
				this.lFLIMbin.Visible = true;
				this.cbEnDTC.Checked = false;
				this.cbGate1En.Enabled = false;
				this.cbGate2En.Enabled = false;
				this.cbCounter2.Enabled = false;
				this.cbCounter3.Enabled = false;
			}
			else
			{
				this.udLen2.Enabled = false;
				this.udGap1.Enabled = false;
				this.udLen3.Enabled = false;
				this.udGap2.Enabled = false;
				this.lFLIMbin.Visible = false;
				this.cbGate1En.Enabled = true;
				this.cbGate2En.Enabled = true;
				this.cbCounter2.Enabled = true;
				this.cbCounter3.Enabled = true;
			}
			// Refreshes the integration label after the floor change.
			this.lHwIntegAdv.Text = this.FormatNumber(this.hbHwIntegAdv.Value * OKelly.CLK_PER);
			// Extended first budget: shift + len1×10 + gap1 + len2×10 + gap2 ≤ 400. On overflow
			// every value returns to a fixed default set, and handlers are detached while writing.
			// The defaults sum to −400 + 100 + 0 + 100 + 100 = −100, well inside the limit.
			if (this.udShift1.Value + this.udLen1.Value * 10m + this.udGap1.Value + this.udLen2.Value * 10m + this.udGap2.Value > 400m)
			{
				this.udLen1.ValueChanged -= new EventHandler(this.udLen_ValueChanged);
				this.udShift1.ValueChanged -= new EventHandler(this.udShift_ValueChanged);
				this.udLen2.ValueChanged -= new EventHandler(this.udLen2_ValueChanged);
				this.udGap1.ValueChanged -= new EventHandler(this.udGap1_ValueChanged);
				this.udGap2.ValueChanged -= new EventHandler(this.udGap2_ValueChanged);
				this.udLen1.Value = 10m;
				this.udShift1.Value = -400m;
				this.udLen2.Value = 10m;
				this.udGap1.Value = decimal.Zero;
				this.udGap2.Value = 100m;
				this.udLen1.ValueChanged += new EventHandler(this.udLen_ValueChanged);
				this.udShift1.ValueChanged += new EventHandler(this.udShift_ValueChanged);
				this.udLen2.ValueChanged += new EventHandler(this.udLen2_ValueChanged);
				this.udGap1.ValueChanged += new EventHandler(this.udGap1_ValueChanged);
				this.udGap2.ValueChanged += new EventHandler(this.udGap2_ValueChanged);
			}
			// Extended second budget, which adds len3 and gap2/10 to the 90 limit. The defaults
			// give 10 + 10 + 0 + 10 + 10 = 40.
			if (this.udLen1.Value + this.udLen2.Value + this.udGap1.Value / 10m + this.udLen3.Value + this.udGap2.Value / 10m > 90m)
			{
				this.udLen1.ValueChanged -= new EventHandler(this.udLen_ValueChanged);
				this.udLen2.ValueChanged -= new EventHandler(this.udLen2_ValueChanged);
				this.udLen3.ValueChanged -= new EventHandler(this.udLen3_ValueChanged);
				this.udGap1.ValueChanged -= new EventHandler(this.udGap1_ValueChanged);
				this.udGap2.ValueChanged -= new EventHandler(this.udGap2_ValueChanged);
				this.udLen1.Value = 10m;
				this.udLen2.Value = 10m;
				this.udLen3.Value = 10m;
				this.udGap1.Value = decimal.Zero;
				this.udGap2.Value = 100m;
				this.udLen1.ValueChanged += new EventHandler(this.udLen_ValueChanged);
				this.udLen2.ValueChanged += new EventHandler(this.udLen2_ValueChanged);
				this.udLen3.ValueChanged += new EventHandler(this.udLen3_ValueChanged);
				this.udGap1.ValueChanged += new EventHandler(this.udGap1_ValueChanged);
				this.udGap2.ValueChanged += new EventHandler(this.udGap2_ValueChanged);
			}
			// Pushes the six triple-gate values, truncated to int.
			this.UpdateTripleGateSetting(this.cbGate3En.Checked, (int)this.udShift1.Value, (int)this.udLen1.Value, (int)this.udLen2.Value, (int)this.udLen3.Value, (int)this.udGap1.Value, (int)this.udGap2.Value);
			if (!this.demo_mode)
			{
				// In triple mode the second length is reported through GetGate channel 3 and the
				// third through channel 2, unlike dual mode where len2 uses channel 2.
				this.lLength1.Text = "Width1 % = " + (20.0 * ((double)this.bp.ok.GetGate(1, (short)this.udLen1.Value) / 100.0)).ToString("F2", CultureInfo.CurrentUICulture) + " ns";
				this.lLength2.Text = "Width2 % = " + (20.0 * ((double)this.bp.ok.GetGate(3, (short)this.udLen2.Value) / 100.0)).ToString("F2", CultureInfo.CurrentUICulture) + " ns";
				this.lLength3.Text = "Width3 % = " + (20.0 * ((double)this.bp.ok.GetGate(2, (short)this.udLen3.Value) / 100.0)).ToString("F2", CultureInfo.CurrentUICulture) + " ns";
				this.lDelay1.Text = "Delay ‰ = " + (this.bp.ok.GateBinWidth * (double)this.udShift1.Value / 1000.0).ToString("N1", CultureInfo.CurrentUICulture) + " ns";
				this.lGap1.Text = "Gap1 ‰ = " + (this.bp.ok.GateBinWidth * (double)this.udGap1.Value / 1000.0).ToString("N1", CultureInfo.CurrentUICulture) + " ns";
				this.lGap2.Text = "Gap2 ‰ = " + (this.bp.ok.GateBinWidth * (double)this.udGap2.Value / 1000.0).ToString("N1", CultureInfo.CurrentUICulture) + " ns";
			}
		}

		/// <summary>
		/// Clamps len2 to what is left of the budgets of whichever gate mode is checked, then
		/// pushes that mode's settings. Writing udLen2.Value here raises this handler again; the
		/// nested call finds the sum exactly at the limit, so it does not clamp a second time.
		/// </summary>
		private void udLen2_ValueChanged(object sender, EventArgs e)
		{
			if (this.cbGate2En.Checked)
			{
				if (this.udLen1.Value + this.udLen2.Value + this.udGap1.Value / 10m > 90m)
				{
					// Dual mode: len2 takes what the 90 budget leaves after len1 and gap1/10.
					this.udLen2.Value = 90m - this.udGap1.Value / 10m - this.udLen1.Value;
				}
				this.UpdateDualGateSetting(this.cbGate2En.Checked, (int)this.udShift1.Value, (int)this.udLen1.Value, (int)this.udLen2.Value, (int)this.udGap1.Value);
				if (!this.demo_mode)
				{
					this.lLength2.Text = "Width2 % = " + (20.0 * ((double)this.bp.ok.GetGate(2, (short)this.udLen2.Value) / 100.0)).ToString("F2", CultureInfo.CurrentUICulture) + " ns";
				}
			}
			if (this.cbGate3En.Checked)
			{
				if (this.udShift1.Value + this.udLen1.Value * 10m + this.udGap1.Value + this.udLen2.Value * 10m + this.udGap2.Value > 400m)
				{
					// Triple mode: len2 fills what the 400 budget leaves, divided by 10. For
					// example shift −400, len1 10, gap1 0 and gap2 100 give len2 = (400 − 0 − 100
					// − 100 + 400) / 10 = 60.
					this.udLen2.Value = (400m - this.udGap1.Value - this.udLen1.Value * 10m - this.udGap2.Value - this.udShift1.Value) / 10m;
				}
				if (this.udLen1.Value + this.udLen2.Value + this.udGap1.Value / 10m + this.udLen3.Value + this.udGap2.Value / 10m > 90m)
				{
					// Applied after the 400 check, so len2 ends up satisfying whichever budget is
					// tighter.
					this.udLen2.Value = 90m - this.udGap1.Value / 10m - this.udLen1.Value - this.udLen3.Value - this.udGap2.Value / 10m;
				}
				this.UpdateTripleGateSetting(this.cbGate3En.Checked, (int)this.udShift1.Value, (int)this.udLen1.Value, (int)this.udLen2.Value, (int)this.udLen3.Value, (int)this.udGap1.Value, (int)this.udGap2.Value);
				if (!this.demo_mode)
				{
					// Channel 3 again stands for the second length in triple mode.
					this.lLength2.Text = "Width2 % = " + (20.0 * ((double)this.bp.ok.GetGate(3, (short)this.udLen2.Value) / 100.0)).ToString("F2", CultureInfo.CurrentUICulture) + " ns";
				}
			}
		}

		/// <summary>
		/// Only acts in triple mode, where the third length must fit the 90 budget after the other
		/// lengths and both gaps/10.
		/// </summary>
		private void udLen3_ValueChanged(object sender, EventArgs e)
		{
			if (this.cbGate3En.Checked)
			{
				if (this.udLen1.Value + this.udLen2.Value + this.udGap1.Value / 10m + this.udLen3.Value + this.udGap2.Value / 10m > 90m)
				{
					this.udLen3.Value = 90m - this.udGap1.Value / 10m - this.udLen2.Value - this.udLen1.Value - this.udGap2.Value / 10m;
				}
				this.UpdateTripleGateSetting(this.cbGate3En.Checked, (int)this.udShift1.Value, (int)this.udLen1.Value, (int)this.udLen2.Value, (int)this.udLen3.Value, (int)this.udGap1.Value, (int)this.udGap2.Value);
				if (!this.demo_mode)
				{
					// The third length is reported through GetGate channel 2.
					this.lLength3.Text = "Width3 % = " + (20.0 * ((double)this.bp.ok.GetGate(2, (short)this.udLen3.Value) / 100.0)).ToString("F2", CultureInfo.CurrentUICulture) + " ns";
				}
			}
		}

		/// <summary>
		/// Clamps gap1 to both budgets of the active gate mode. In dual mode, for example, len1 =
		/// 30 and len2 = 40 cap gap1 at (90 − 70) × 10 = 200.
		/// </summary>
		private void udGap1_ValueChanged(object sender, EventArgs e)
		{
			if (this.cbGate2En.Checked)
			{
				if (this.udShift1.Value + this.udLen1.Value * 10m + this.udGap1.Value > 400m)
				{
					// Gap1 takes the rest of the 400 budget after shift and len1×10.
					this.udGap1.Value = 400m - this.udShift1.Value - this.udLen1.Value * 10m;
				}
				if (this.udLen1.Value + this.udLen2.Value + this.udGap1.Value / 10m > 90m)
				{
					// The 90 budget counts gap1 in tenths, so the remainder is multiplied back by
					// 10.
					this.udGap1.Value = (90m - this.udLen1.Value - this.udLen2.Value) * 10m;
				}
				this.UpdateDualGateSetting(this.cbGate2En.Checked, (int)this.udShift1.Value, (int)this.udLen1.Value, (int)this.udLen2.Value, (int)this.udGap1.Value);
				// This label update reads bp.ok without the demo_mode check used by the length
				// handlers.
				this.lGap1.Text = "Gap1 ‰ = " + (this.bp.ok.GateBinWidth * (double)this.udGap1.Value / 1000.0).ToString("N1", CultureInfo.CurrentUICulture) + " ns";
			}
			if (this.cbGate3En.Checked)
			{
				// Triple mode: the same two clamps, with len2, len3 and gap2 included in the sums.
				if (this.udShift1.Value + this.udLen1.Value * 10m + this.udGap1.Value + this.udLen2.Value * 10m + this.udGap2.Value > 400m)
				{
					this.udGap1.Value = 400m - this.udShift1.Value - this.udLen1.Value * 10m - this.udGap2.Value - this.udLen2.Value * 10m;
				}
				if (this.udLen1.Value + this.udLen2.Value + this.udGap1.Value / 10m + this.udLen3.Value + this.udGap2.Value / 10m > 90m)
				{
					this.udGap1.Value = (90m - this.udLen1.Value - this.udLen2.Value - this.udLen3.Value - this.udGap2.Value / 10m) * 10m;
				}
				this.UpdateTripleGateSetting(this.cbGate3En.Checked, (int)this.udShift1.Value, (int)this.udLen1.Value, (int)this.udLen2.Value, (int)this.udLen3.Value, (int)this.udGap1.Value, (int)this.udGap2.Value);
				this.lGap1.Text = "Gap1 ‰ = " + (this.bp.ok.GateBinWidth * (double)this.udGap1.Value / 1000.0).ToString("N1", CultureInfo.CurrentUICulture) + " ns";
			}
		}

		/// <summary>
		/// Only acts in triple mode; clamps gap2 to the 400 budget, then to the 90 budget where
		/// gaps count in tenths, and refreshes the Gap2 label.
		/// </summary>
		private void udGap2_ValueChanged(object sender, EventArgs e)
		{
			if (this.cbGate3En.Checked)
			{
				if (this.udShift1.Value + this.udLen1.Value * 10m + this.udGap1.Value + this.udLen2.Value * 10m + this.udGap2.Value > 400m)
				{
					this.udGap2.Value = 400m - this.udGap1.Value - this.udLen1.Value * 10m - this.udShift1.Value - this.udLen2.Value * 10m;
				}
				if (this.udLen1.Value + this.udLen2.Value + this.udGap1.Value / 10m + this.udLen3.Value + this.udGap2.Value / 10m > 90m)
				{
					this.udGap2.Value = (90m - this.udLen1.Value - this.udLen2.Value - this.udLen3.Value - this.udGap1.Value / 10m) * 10m;
				}
				this.UpdateTripleGateSetting(this.cbGate3En.Checked, (int)this.udShift1.Value, (int)this.udLen1.Value, (int)this.udLen2.Value, (int)this.udLen3.Value, (int)this.udGap1.Value, (int)this.udGap2.Value);
				this.lGap2.Text = "Gap2 ‰ = " + (this.bp.ok.GateBinWidth * (double)this.udGap2.Value / 1000.0).ToString("N1", CultureInfo.CurrentUICulture) + " ns";
			}
		}

		/// <summary>
		/// A non-zero multi-sync count forces both frame counters to step in multiples of it. The
		/// integer division rounds down, for example 25 frames with a multi-sync of 4 gives 24.
		/// Math.Max keeps at least one multiple, so 3 frames becomes 4 rather than 0. The zero
		/// check also avoids an integer division by zero.
		/// </summary>
		private void udMultiSyncFrames_ValueChanged(object sender, EventArgs e)
		{
			if (this.udMultiSyncFrames.Value != decimal.Zero)
			{
				// Minimum is raised before Value is recomputed; NumericUpDown pulls a smaller
				// Value up to the new Minimum, which the Math.Max line then preserves.
				this.nFramesNorm.Minimum = this.udMultiSyncFrames.Value;
				this.nFramesNorm.Value = Math.Max(this.nFramesNorm.Minimum, (int)this.nFramesNorm.Value / (int)this.udMultiSyncFrames.Value * (int)this.udMultiSyncFrames.Value);
				this.nFramesNorm.Increment = this.udMultiSyncFrames.Value;
			}
			if (this.udMultiSyncFrames.Value != decimal.Zero)
			{
				this.nFramesAdv.Minimum = this.udMultiSyncFrames.Value;
				this.nFramesAdv.Value = Math.Max(this.nFramesAdv.Minimum, (int)this.nFramesAdv.Value / (int)this.udMultiSyncFrames.Value * (int)this.udMultiSyncFrames.Value);
				this.nFramesAdv.Increment = this.udMultiSyncFrames.Value;
			}
			// Sent even when the multi-sync count is zero and nothing above changed.
			this.sendCommandsBPProcess();
		}

		/// <summary>
		/// Indices 0 and 1 hide the multi-sync picker, zero it and restore single-frame stepping.
		/// Index 2 shows it and ties the frame counters' step and floor to its value.
		/// </summary>
		private void comboSyncIn_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (this.comboSyncIn.SelectedIndex == 0)
			{
				this.udMultiSyncFrames.Visible = false;
				this.lMultisyncin.Visible = false;
				this.udMultiSyncFrames.Minimum = decimal.Zero;
				// Zeroing the value raises udMultiSyncFrames_ValueChanged when it was non-zero;
				// with zero that handler only resends commands.
				this.udMultiSyncFrames.Value = decimal.Zero;
				this.nFramesNorm.Increment = decimal.One;
				this.nFramesNorm.Minimum = decimal.One;
				this.nFramesAdv.Increment = decimal.One;
				this.nFramesAdv.Minimum = decimal.One;
			}
			if (this.comboSyncIn.SelectedIndex == 1)
			{
				this.udMultiSyncFrames.Visible = false;
				this.lMultisyncin.Visible = false;
				this.udMultiSyncFrames.Minimum = decimal.Zero;
				this.udMultiSyncFrames.Value = decimal.Zero;
				this.nFramesNorm.Increment = decimal.One;
				this.nFramesNorm.Minimum = decimal.One;
				this.nFramesAdv.Increment = decimal.One;
				this.nFramesAdv.Minimum = decimal.One;
			}
			if (this.comboSyncIn.SelectedIndex == 2)
			{
				this.udMultiSyncFrames.Visible = true;
				this.lMultisyncin.Visible = true;
				// Raising the Minimum to 1 lifts a zero value to 1, which runs
				// udMultiSyncFrames_ValueChanged before the step and floor are copied below.
				this.udMultiSyncFrames.Minimum = decimal.One;
				this.nFramesNorm.Increment = this.udMultiSyncFrames.Value;
				this.nFramesNorm.Minimum = this.udMultiSyncFrames.Value;
				this.nFramesAdv.Increment = this.udMultiSyncFrames.Value;
				this.nFramesAdv.Minimum = this.udMultiSyncFrames.Value;
			}
			this.sendCommandsBPProcess();
		}

		/// <summary>
		/// Turning on coarse gate 1 unchecks and locks FLIM and the single fine gate. Turning it
		/// off only disables its start/stop pickers. FLIM and gate 1 are unlocked again only when
		/// no coarse gate and no subarray is checked.
		/// </summary>
		private void cbCoarseGate1_CheckedChanged(object sender, EventArgs e)
		{
			if (this.cbCoarseGate1.Checked)
			{
				this.udCoarseGateStart1.Enabled = true;
				this.udCoarseGateStop1.Enabled = true;
				this.cbFLIM.Checked = false;
				this.cbFLIM.Enabled = false;
				this.cbGate1En.Enabled = false;
				this.cbGate1En.Checked = false;
			}
			else
			{
				this.udCoarseGateStart1.Enabled = false;
				this.udCoarseGateStop1.Enabled = false;
			}
			// The raised integration floor applies while any of the three coarse gates is on, and
			// commands are only resent in that case.
			if (this.cbCoarseGate1.Checked || this.cbCoarseGate2.Checked || this.cbCoarseGate3.Checked)
			{
				this.hbHwIntegAdv.Minimum = OKelly.MIN_FRAME * (int)this.udNcounters.Value;
				this.sendCommandsBPProcess();
			}
			else
			{
				this.hbHwIntegAdv.Minimum = OKelly.MIN_FRAME_ADV;
			}
			if (!this.cbCoarseGate1.Checked && !this.cbCoarseGate2.Checked && !this.cbCoarseGate3.Checked && !this.cbSubarray.Checked)
			{
				this.cbFLIM.Enabled = true;
				this.cbGate1En.Enabled = true;
			}
			this.lHwIntegAdv.Text = this.FormatNumber(this.hbHwIntegAdv.Value * OKelly.CLK_PER);
			// Start and stop are truncated to ushort along with the gate index and enabled flag.
			this.UpdateCoarseGateSetting(this.cbCoarseGate1.Checked, 1, (ushort)this.udCoarseGateStart1.Value, (ushort)this.udCoarseGateStop1.Value);
		}

		/// <summary>
		/// Start and stop bounds are kept apart by at least one step: start.Max = max(|stop − 1|,
		/// 0) and stop.Min = min(|start + 1|, stop.Max − 1). For example start 10 and stop 50 give
		/// start.Max 49 and stop.Min 11.
		/// </summary>
		private void udCoarseGateStart1_ValueChanged(object sender, EventArgs e)
		{
			this.udCoarseGateStart1.Maximum = Math.Max(Math.Abs(this.udCoarseGateStop1.Value - decimal.One), decimal.Zero);
			this.udCoarseGateStop1.Minimum = Math.Min(Math.Abs(this.udCoarseGateStart1.Value + decimal.One), this.udCoarseGateStop1.Maximum - decimal.One);
			this.UpdateCoarseGateSetting(this.cbCoarseGate1.Checked, 1, (ushort)this.udCoarseGateStart1.Value, (ushort)this.udCoarseGateStop1.Value);
			// The picker value is multiplied by 10 before formatting, so 12 is shown as
			// FormatNumberNs(120).
			this.lCoarseStart1.Text = "Start1 = " + this.FormatNumberNs((double)this.udCoarseGateStart1.Value * 10.0);
		}

		/// <summary>
		/// Applies the same two bounds as the start handler, in the opposite order, then pushes the
		/// setting and refreshes the stop label with the value × 10.
		/// </summary>
		private void udCoarseGateStop1_ValueChanged(object sender, EventArgs e)
		{
			this.udCoarseGateStop1.Minimum = Math.Min(Math.Abs(this.udCoarseGateStart1.Value + decimal.One), this.udCoarseGateStop1.Maximum - decimal.One);
			this.udCoarseGateStart1.Maximum = Math.Max(Math.Abs(this.udCoarseGateStop1.Value - decimal.One), decimal.Zero);
			this.UpdateCoarseGateSetting(this.cbCoarseGate1.Checked, 1, (ushort)this.udCoarseGateStart1.Value, (ushort)this.udCoarseGateStop1.Value);
			this.lCoarseStop1.Text = "Stop1 = " + this.FormatNumberNs((double)this.udCoarseGateStop1.Value * 10.0);
		}

		/// <summary>
		/// Same logic as coarse gate 1, for gate index 2 and its pickers.
		/// </summary>
		private void cbCoarseGate2_CheckedChanged(object sender, EventArgs e)
		{
			if (this.cbCoarseGate2.Checked)
			{
				this.udCoarseGateStart2.Enabled = true;
				this.udCoarseGateStop2.Enabled = true;
				this.cbFLIM.Checked = false;
				this.cbFLIM.Enabled = false;
				this.cbGate1En.Enabled = false;
				this.cbGate1En.Checked = false;
			}
			else
			{
				this.udCoarseGateStart2.Enabled = false;
				this.udCoarseGateStop2.Enabled = false;
			}
			if (this.cbCoarseGate1.Checked || this.cbCoarseGate2.Checked || this.cbCoarseGate3.Checked)
			{
				this.hbHwIntegAdv.Minimum = OKelly.MIN_FRAME * (int)this.udNcounters.Value;
				this.sendCommandsBPProcess();
			}
			else
			{
				this.hbHwIntegAdv.Minimum = OKelly.MIN_FRAME_ADV;
			}
			if (!this.cbCoarseGate1.Checked && !this.cbCoarseGate2.Checked && !this.cbCoarseGate3.Checked && !this.cbSubarray.Checked)
			{
				this.cbFLIM.Enabled = true;
				this.cbGate1En.Enabled = true;
			}
			this.lHwIntegAdv.Text = this.FormatNumber(this.hbHwIntegAdv.Value * OKelly.CLK_PER);
			this.UpdateCoarseGateSetting(this.cbCoarseGate2.Checked, 2, (ushort)this.udCoarseGateStart2.Value, (ushort)this.udCoarseGateStop2.Value);
		}

		/// <summary>
		/// Same start/stop spacing rule as gate 1, for gate 2.
		/// </summary>
		private void udCoarseGateStart2_ValueChanged(object sender, EventArgs e)
		{
			this.udCoarseGateStart2.Maximum = Math.Max(Math.Abs(this.udCoarseGateStop2.Value - decimal.One), decimal.Zero);
			this.udCoarseGateStop2.Minimum = Math.Min(Math.Abs(this.udCoarseGateStart2.Value + decimal.One), this.udCoarseGateStop2.Maximum - decimal.One);
			this.UpdateCoarseGateSetting(this.cbCoarseGate2.Checked, 2, (ushort)this.udCoarseGateStart2.Value, (ushort)this.udCoarseGateStop2.Value);
			this.lCoarseStart2.Text = "Start2 = " + this.FormatNumberNs((double)this.udCoarseGateStart2.Value * 10.0);
		}

		/// <summary>
		/// Stop counterpart for gate 2, with the bounds set in the opposite order.
		/// </summary>
		private void udCoarseGateStop2_ValueChanged(object sender, EventArgs e)
		{
			this.udCoarseGateStop2.Minimum = Math.Min(Math.Abs(this.udCoarseGateStart2.Value + decimal.One), this.udCoarseGateStop2.Maximum - decimal.One);
			this.udCoarseGateStart2.Maximum = Math.Max(Math.Abs(this.udCoarseGateStop2.Value - decimal.One), decimal.Zero);
			this.UpdateCoarseGateSetting(this.cbCoarseGate2.Checked, 2, (ushort)this.udCoarseGateStart2.Value, (ushort)this.udCoarseGateStop2.Value);
			this.lCoarseStop2.Text = "Stop2 = " + this.FormatNumberNs((double)this.udCoarseGateStop2.Value * 10.0);
		}

		/// <summary>
		/// Same logic as coarse gate 1, for gate index 3 and its pickers.
		/// </summary>
		private void cbCoarseGate3_CheckedChanged(object sender, EventArgs e)
		{
			if (this.cbCoarseGate3.Checked)
			{
				this.udCoarseGateStart3.Enabled = true;
				this.udCoarseGateStop3.Enabled = true;
				this.cbFLIM.Checked = false;
				this.cbFLIM.Enabled = false;
				this.cbGate1En.Enabled = false;
				this.cbGate1En.Checked = false;
			}
			else
			{
				this.udCoarseGateStart3.Enabled = false;
				this.udCoarseGateStop3.Enabled = false;
			}
			if (this.cbCoarseGate1.Checked || this.cbCoarseGate2.Checked || this.cbCoarseGate3.Checked)
			{
				this.hbHwIntegAdv.Minimum = OKelly.MIN_FRAME * (int)this.udNcounters.Value;
				this.sendCommandsBPProcess();
			}
			else
			{
				this.hbHwIntegAdv.Minimum = OKelly.MIN_FRAME_ADV;
			}
			if (!this.cbCoarseGate1.Checked && !this.cbCoarseGate2.Checked && !this.cbCoarseGate3.Checked && !this.cbSubarray.Checked)
			{
				this.cbFLIM.Enabled = true;
				this.cbGate1En.Enabled = true;
			}
			this.lHwIntegAdv.Text = this.FormatNumber(this.hbHwIntegAdv.Value * OKelly.CLK_PER);
			this.UpdateCoarseGateSetting(this.cbCoarseGate3.Checked, 3, (ushort)this.udCoarseGateStart3.Value, (ushort)this.udCoarseGateStop3.Value);
		}

		/// <summary>
		/// Same start/stop spacing rule as gate 1, for gate 3.
		/// </summary>
		private void udCoarseGateStart3_ValueChanged(object sender, EventArgs e)
		{
			this.udCoarseGateStart3.Maximum = Math.Max(Math.Abs(this.udCoarseGateStop3.Value - decimal.One), decimal.Zero);
			this.udCoarseGateStop3.Minimum = Math.Min(Math.Abs(this.udCoarseGateStart3.Value + decimal.One), this.udCoarseGateStop3.Maximum - decimal.One);
			this.UpdateCoarseGateSetting(this.cbCoarseGate3.Checked, 3, (ushort)this.udCoarseGateStart3.Value, (ushort)this.udCoarseGateStop3.Value);
			this.lCoarseStart3.Text = "Start3 = " + this.FormatNumberNs((double)this.udCoarseGateStart3.Value * 10.0);
		}

		/// <summary>
		/// Stop counterpart for gate 3, with the bounds set in the opposite order.
		/// </summary>
		private void udCoarseGateStop3_ValueChanged(object sender, EventArgs e)
		{
			this.udCoarseGateStop3.Minimum = Math.Min(Math.Abs(this.udCoarseGateStart3.Value + decimal.One), this.udCoarseGateStop3.Maximum - decimal.One);
			this.udCoarseGateStart3.Maximum = Math.Max(Math.Abs(this.udCoarseGateStop3.Value - decimal.One), decimal.Zero);
			this.UpdateCoarseGateSetting(this.cbCoarseGate3.Checked, 3, (ushort)this.udCoarseGateStart3.Value, (ushort)this.udCoarseGateStop3.Value);
			this.lCoarseStop3.Text = "Stop3 = " + this.FormatNumberNs((double)this.udCoarseGateStop3.Value * 10.0);
		}

		/// <summary>
		/// Live view stays available only for row counts of 1, 2, 4 or 8 while subarray is on;
		/// without subarray any row count allows it.
		/// </summary>
		private void udRows_ValueChanged(object sender, EventArgs e)
		{
			if ((this.udRows.Value == decimal.One || this.udRows.Value == 2m || this.udRows.Value == 4m || this.udRows.Value == 8m) || !this.cbSubarray.Checked)
			{
				this.bLive.Enabled = true;
			}
			else
			{
				this.bLive.Enabled = false;
			}
			this.sendCommandsBPProcess();
			// In subarray mode the exposure bar's unit is rows×32 + 16. For example rows 4 gives
			// 144: minimum 144, maximum 241×144 = 34704, large step 1440, small step 144, and
			// value 720. Without subarray every limit scales with the counter count instead.
			if (this.cbSubarray.Checked)
			{
				this.hbExpTimeNorm.Minimum = (ushort)(this.udRows.Value * 32m + 16m);
				this.hbExpTimeNorm.Maximum = 241 * (ushort)(this.udRows.Value * 32m + 16m);
				this.hbExpTimeNorm.LargeChange = 10 * (ushort)(this.udRows.Value * 32m + 16m);
				this.hbExpTimeNorm.SmallChange = (ushort)(this.udRows.Value * 32m + 16m);
				this.hbExpTimeNorm.Value = 5 * (ushort)(this.udRows.Value * 32m + 16m);
			}
			else
			{
				this.hbExpTimeNorm.Minimum = OKelly.MIN_FRAME * (ushort)this.udNcounters.Value;
				this.hbExpTimeNorm.Maximum = 250640 * (ushort)this.udNcounters.Value;
				this.hbExpTimeNorm.LargeChange = 10400 * (ushort)this.udNcounters.Value;
				this.hbExpTimeNorm.SmallChange = OKelly.MIN_FRAME * (ushort)this.udNcounters.Value;
				this.hbExpTimeNorm.Value = 5200 * (ushort)this.udNcounters.Value;
			}
			// Exposure label is the bar value times CLK_PER.
			this.lExpTimeNorm.Text = this.FormatNumber(this.hbExpTimeNorm.Value * OKelly.CLK_PER);
			// Binning is exposure divided by the same unit used above. In subarray mode the bar
			// was just set to five units, so it comes out as 5.
			if (!this.cbSubarray.Checked)
			{
				this.nBinnNorm.Value = decimal.Divide(this.hbExpTimeNorm.Value, OKelly.MIN_FRAME * this.udNcounters.Value);
			}
			else
			{
				this.nBinnNorm.Value = decimal.Divide(this.hbExpTimeNorm.Value, this.udRows.Value * 32m + 16m);
			}
			// The two flip flags trade argument positions depending on rotation, and the
			// horizontal flag is always passed inverted.
			if (!this.rotation)
			{
				this.imp.RotateImage(!this.cbFlipHoriz.Checked, this.cbFlipVertical.Checked, this.rotation, this.cbHalfArray.Checked, this.cbSubarray.Checked, (int)this.udRows.Value);
			}
			else
			{
				this.imp.RotateImage(this.cbFlipVertical.Checked, !this.cbFlipHoriz.Checked, this.rotation, this.cbHalfArray.Checked, this.cbSubarray.Checked, (int)this.udRows.Value);
			}
			// Autozoom and bitmap settings are refreshed after the image geometry has been updated
			// for the new row count.
			this.c.Set_Autozoom();
			this.SendUpdateBitmapSettings();
		}
	}
}
