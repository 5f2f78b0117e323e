/*
 * Dialog that edits a set of EPS symbol parameters held in public fields. The caller fills the
 * fields, and the Load handler copies them into the text boxes, radio buttons and color panel.
 * Clicking OK copies the controls back before the dialog closes with OK. The custom color is
 * stored as an int with red in the low byte, green in the next and blue in the third.
 */
using System;
namespace ThemeEps2D
{
	public class SetLayerEpsSymParameter : System.Windows.Forms.Form
	{
		/// <summary>
		/// Only button_Ok_Click writes these fields.
		/// </summary>
		public int m_nMaxSymbolLevel;
		public int m_nMinSymbolLevel;
		public int m_nDrawSymbolMode;
		public int m_nUseColorMode;
		public int m_nCustomColor;
		public int m_nMapScale;
		public string m_strSymbolInfoField;
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox textBox_mapScale;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox textBox_MaxSymbolLevel;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox textBox_MinSymbolLevel;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox textBox_SymbolInfoField;
		private System.Windows.Forms.RadioButton radioButton1;
		private System.Windows.Forms.RadioButton radioButton2;
		private System.Windows.Forms.RadioButton radioButton3;
		private System.Windows.Forms.RadioButton radioButton4;
		private System.Windows.Forms.RadioButton radioButton5;
		private SuperMap.Desktop.UI.UIGroupBox groupBox1;
		private System.Windows.Forms.Button button_Ok;
		private System.Windows.Forms.Button button_Cancel;
		private SuperMap.Desktop.UI.UIGroupBox groupBox2;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.ColorDialog colorDialog1;
		public SetLayerEpsSymParameter()
		{
			this.InitializeComponent();
		}
		private void SetLayerEpsSymParameter_Load(object sender, System.EventArgs e)
		{
			// Any nonzero draw mode shows radioButton2, and OK writes it back as 1.
			if (this.m_nDrawSymbolMode == 0)
			{
				this.radioButton1.Checked = true;
			}
			else
			{
				this.radioButton2.Checked = true;
			}
			// 0 selects radioButton3, 1 selects radioButton4 and any other value selects
			// radioButton5; OK then writes 2 for radioButton5, so a stored 7 comes back as 2.
			if (this.m_nUseColorMode == 0)
			{
				this.radioButton3.Checked = true;
			}
			else
			{
				if (this.m_nUseColorMode == 1)
				{
					this.radioButton4.Checked = true;
				}
				else
				{
					this.radioButton5.Checked = true;
				}
			}
			this.textBox_mapScale.Text = this.m_nMapScale.ToString();
			this.textBox_MaxSymbolLevel.Text = this.m_nMaxSymbolLevel.ToString();
			this.textBox_MinSymbolLevel.Text = this.m_nMinSymbolLevel.ToString();
			this.textBox_SymbolInfoField.Text = this.m_strSymbolInfoField;
			// Example: 0x0000FF unpacks to red 255, green 0, blue 0; the opaque color from
			// FromArgb drops any byte above the third.
			this.panel1.BackColor = System.Drawing.Color.FromArgb(this.m_nCustomColor & 255, this.m_nCustomColor >> 8 & 255, this.m_nCustomColor >> 16 & 255);
			this.CancelButton = this.button_Cancel;
			this.AcceptButton = this.button_Ok;
			// Giving OK a DialogResult closes the dialog with OK after button_Ok_Click has run,
			// unless that handler resets it.
			this.AcceptButton.DialogResult = System.Windows.Forms.DialogResult.OK;
		}
		/// <summary>
		/// A cancelled color dialog keeps the panel's color.
		/// </summary>
		private void panel1_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (this.colorDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				this.panel1.BackColor = this.colorDialog1.Color;
			}
		}
		private void button_Ok_Click(object sender, System.EventArgs e)
		{
			// The mode fields are written before the number check, so when parsing fails they are
			// already updated while the dialog stays open.
			if (this.radioButton1.Checked)
			{
				this.m_nDrawSymbolMode = 0;
			}
			else
			{
				this.m_nDrawSymbolMode = 1;
			}
			if (this.radioButton3.Checked)
			{
				this.m_nUseColorMode = 0;
			}
			else
			{
				if (this.radioButton4.Checked)
				{
					this.m_nUseColorMode = 1;
				}
				else
				{
					this.m_nUseColorMode = 2;
				}
			}
			// Non-numeric or empty text changes no level or scale and does not give OK. No check is
			// made that the minimum level is not above the maximum.
			int mapScale, maxSymbolLevel, minSymbolLevel;
			if (!int.TryParse(this.textBox_mapScale.Text, out mapScale) || !int.TryParse(this.textBox_MaxSymbolLevel.Text, out maxSymbolLevel) || !int.TryParse(this.textBox_MinSymbolLevel.Text, out minSymbolLevel))
			{
				this.DialogResult = System.Windows.Forms.DialogResult.None;
				return;
			}
			this.m_nMapScale = mapScale;
			this.m_nMaxSymbolLevel = maxSymbolLevel;
			this.m_nMinSymbolLevel = minSymbolLevel;
			this.m_strSymbolInfoField = this.textBox_SymbolInfoField.Text;
			// Packs the same layout Load unpacks: red 255, green 0, blue 0 gives 0x0000FF.
			this.m_nCustomColor = (this.panel1.BackColor.B << 16 | this.panel1.BackColor.G << 8 | this.panel1.BackColor.R);
		}
		private void button_Cancel_Click(object sender, System.EventArgs e)
		{
		}
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}
		/// <summary>
		/// Builds the layout and hooks Load, both button clicks and the panel's MouseDown.
		/// radioButton1 and radioButton2 sit in groupBox1, while radioButton3 to radioButton5 sit
		/// with the panel in groupBox2, so each group forms its own exclusive choice.
		/// </summary>
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.textBox_mapScale = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.textBox_MaxSymbolLevel = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.textBox_MinSymbolLevel = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.textBox_SymbolInfoField = new System.Windows.Forms.TextBox();
			this.radioButton1 = new System.Windows.Forms.RadioButton();
			this.radioButton2 = new System.Windows.Forms.RadioButton();
			this.radioButton3 = new System.Windows.Forms.RadioButton();
			this.radioButton4 = new System.Windows.Forms.RadioButton();
			this.radioButton5 = new System.Windows.Forms.RadioButton();
			this.groupBox1 = new SuperMap.Desktop.UI.UIGroupBox();
			this.button_Ok = new System.Windows.Forms.Button();
			this.button_Cancel = new System.Windows.Forms.Button();
			this.groupBox2 = new SuperMap.Desktop.UI.UIGroupBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.colorDialog1 = new System.Windows.Forms.ColorDialog();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.SuspendLayout();
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(14, 14);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(65, 12);
			this.label1.TabIndex = 0;
			this.label1.Text = "地图比例尺";
			this.textBox_mapScale.Location = new System.Drawing.Point(121, 8);
			this.textBox_mapScale.Name = "textBox_mapScale";
			this.textBox_mapScale.Size = new System.Drawing.Size(151, 21);
			this.textBox_mapScale.TabIndex = 0;
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(14, 40);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(101, 12);
			this.label2.TabIndex = 0;
			this.label2.Text = "最大符号化显示比";
			this.textBox_MaxSymbolLevel.Location = new System.Drawing.Point(121, 35);
			this.textBox_MaxSymbolLevel.Name = "textBox_MaxSymbolLevel";
			this.textBox_MaxSymbolLevel.Size = new System.Drawing.Size(151, 21);
			this.textBox_MaxSymbolLevel.TabIndex = 1;
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(14, 66);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(101, 12);
			this.label3.TabIndex = 0;
			this.label3.Text = "最小符号化显示比";
			this.textBox_MinSymbolLevel.Location = new System.Drawing.Point(121, 62);
			this.textBox_MinSymbolLevel.Name = "textBox_MinSymbolLevel";
			this.textBox_MinSymbolLevel.Size = new System.Drawing.Size(151, 21);
			this.textBox_MinSymbolLevel.TabIndex = 2;
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(14, 93);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(101, 12);
			this.label4.TabIndex = 0;
			this.label4.Text = "符号化信息字段名";
			this.textBox_SymbolInfoField.Location = new System.Drawing.Point(121, 89);
			this.textBox_SymbolInfoField.Name = "textBox_SymbolInfoField";
			this.textBox_SymbolInfoField.Size = new System.Drawing.Size(151, 21);
			this.textBox_SymbolInfoField.TabIndex = 3;
			this.radioButton1.AutoSize = true;
			this.radioButton1.Location = new System.Drawing.Point(8, 21);
			this.radioButton1.Name = "radioButton1";
			this.radioButton1.Size = new System.Drawing.Size(83, 16);
			this.radioButton1.TabIndex = 0;
			this.radioButton1.TabStop = true;
			this.radioButton1.Text = "骨架线显示";
			this.radioButton1.UseVisualStyleBackColor = true;
			this.radioButton2.AutoSize = true;
			this.radioButton2.Location = new System.Drawing.Point(108, 21);
			this.radioButton2.Name = "radioButton2";
			this.radioButton2.Size = new System.Drawing.Size(83, 16);
			this.radioButton2.TabIndex = 1;
			this.radioButton2.TabStop = true;
			this.radioButton2.Text = "符号化显示";
			this.radioButton2.UseVisualStyleBackColor = true;
			this.radioButton3.AutoSize = true;
			this.radioButton3.Location = new System.Drawing.Point(8, 20);
			this.radioButton3.Name = "radioButton3";
			this.radioButton3.Size = new System.Drawing.Size(59, 16);
			this.radioButton3.TabIndex = 4;
			this.radioButton3.TabStop = true;
			this.radioButton3.Text = "随实体";
			this.radioButton3.UseVisualStyleBackColor = true;
			this.radioButton4.AutoSize = true;
			this.radioButton4.Location = new System.Drawing.Point(73, 20);
			this.radioButton4.Name = "radioButton4";
			this.radioButton4.Size = new System.Drawing.Size(59, 16);
			this.radioButton4.TabIndex = 5;
			this.radioButton4.TabStop = true;
			this.radioButton4.Text = "随符号";
			this.radioButton4.UseVisualStyleBackColor = true;
			this.radioButton5.AutoSize = true;
			this.radioButton5.Location = new System.Drawing.Point(139, 20);
			this.radioButton5.Name = "radioButton5";
			this.radioButton5.Size = new System.Drawing.Size(47, 16);
			this.radioButton5.TabIndex = 6;
			this.radioButton5.TabStop = true;
			this.radioButton5.Text = "指定";
			this.radioButton5.UseVisualStyleBackColor = true;
			this.groupBox1.Controls.Add(this.radioButton2);
			this.groupBox1.Controls.Add(this.radioButton1);
			this.groupBox1.Location = new System.Drawing.Point(12, 116);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(259, 45);
			this.groupBox1.TabIndex = 3;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "图形显示方式";
			this.button_Ok.Location = new System.Drawing.Point(99, 226);
			this.button_Ok.Name = "button_Ok";
			this.button_Ok.Size = new System.Drawing.Size(75, 23);
			this.button_Ok.TabIndex = 7;
			this.button_Ok.Text = "确定";
			this.button_Ok.UseVisualStyleBackColor = true;
			this.button_Ok.Click += new System.EventHandler(this.button_Ok_Click);
			this.button_Cancel.Location = new System.Drawing.Point(197, 226);
			this.button_Cancel.Name = "button_Cancel";
			this.button_Cancel.Size = new System.Drawing.Size(75, 23);
			this.button_Cancel.TabIndex = 8;
			this.button_Cancel.Text = "取消";
			this.button_Cancel.UseVisualStyleBackColor = true;
			this.button_Cancel.Click += new System.EventHandler(this.button_Cancel_Click);
			this.groupBox2.Controls.Add(this.panel1);
			this.groupBox2.Controls.Add(this.radioButton5);
			this.groupBox2.Controls.Add(this.radioButton4);
			this.groupBox2.Controls.Add(this.radioButton3);
			this.groupBox2.Location = new System.Drawing.Point(12, 167);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(258, 47);
			this.groupBox2.TabIndex = 9;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "颜色显示方式";
			this.panel1.BackColor = System.Drawing.SystemColors.Info;
			this.panel1.Location = new System.Drawing.Point(201, 20);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(43, 19);
			this.panel1.TabIndex = 7;
			this.panel1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel1_MouseDown);
			base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 12f);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			base.ClientSize = new System.Drawing.Size(281, 261);
			base.Controls.Add(this.button_Cancel);
			base.Controls.Add(this.button_Ok);
			base.Controls.Add(this.groupBox1);
			base.Controls.Add(this.textBox_SymbolInfoField);
			base.Controls.Add(this.label4);
			base.Controls.Add(this.textBox_MinSymbolLevel);
			base.Controls.Add(this.label3);
			base.Controls.Add(this.textBox_MaxSymbolLevel);
			base.Controls.Add(this.label2);
			base.Controls.Add(this.textBox_mapScale);
			base.Controls.Add(this.label1);
			base.Controls.Add(this.groupBox2);
			base.Name = "SetLayerEpsSymParameter";
			base.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "设置EPS图层符号化参数";
			base.Load += new System.EventHandler(this.SetLayerEpsSymParameter_Load);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
