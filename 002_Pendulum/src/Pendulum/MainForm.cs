/*
 * A Windows Forms front end that reads a start point, a time interval and step, and a sinusoid or
 * extremal disturbance setting, then runs a Robust.Simulator and shows its results. Every text box
 * is validated as it changes, and the Calculate button is enabled only when all boxes hold
 * acceptable numbers. Calculate copies the boxes into param, then InitSimulator builds or updates
 * first, second and sim from param. AsyncCalculation then runs the job and reports back through
 * three callbacks, and LoadResults hands the arrays to the four graphs. After that, the trackbar,
 * the play timer and the GIF export all move the graphs through the same sample index by calling
 * SetIndex.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Globalization;

using Robust;
using Widgets;
using Gif.Components;

namespace Pendulum
{
	/// <summary>
	/// Main program dialog
	/// </summary>
	public partial class MainForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TabControl wMainTab;
		private System.Windows.Forms.TabPage wPropPage;
		private System.Windows.Forms.TabPage wGraphPage;
		private System.Windows.Forms.Label wTimeLabel;
		private System.Windows.Forms.Label wTimeValue;
		private System.Windows.Forms.TrackBar wTimeTrack;
		private System.Windows.Forms.Button wCalculate;
		private System.Windows.Forms.ProgressBar wCalcProgress;
		private System.Windows.Forms.GroupBox wStartGroup;
		private System.Windows.Forms.Label wStartX1Label;
		private System.Windows.Forms.Label wStartX2Label;
		private System.Windows.Forms.TextBox wStartX1;
		private System.Windows.Forms.TextBox wStartX2;
		private System.Windows.Forms.GroupBox wTimeGroup;
		private System.Windows.Forms.TextBox wTimeDelta;
		private System.Windows.Forms.TextBox wTimeInterval;
		private System.Windows.Forms.Label wTimeDeltaLabel;
		private System.Windows.Forms.Label wTimeIntervalLabel;
		private System.Windows.Forms.GroupBox wDisturbanceGroup;
		private System.Windows.Forms.RadioButton wSineDisturbance;
		private System.Windows.Forms.RadioButton wExtremalDisturbance;
		private System.Windows.Forms.Label wSineLevelLabel;
		private System.Windows.Forms.TextBox wSineLevel;
		private System.Windows.Forms.Label wSineWaveLabel;
		private System.Windows.Forms.TextBox wSineWave;
		private System.Windows.Forms.Label wExtLevelLabel;
		private System.Windows.Forms.TextBox wExtLevel;

		private System.Windows.Forms.Button wPlay;
		private System.Windows.Forms.Button wExportGif;

		private Widgets.PlaneGraph wEqualPhase;
		private Widgets.PlaneGraph wOriginalPhase;
		private Widgets.ValueGraph wDisturbanceGraph;
		private Widgets.ValueGraph wControlGraph;

		/// <summary>
		/// Carries values between the text boxes and the simulator; WidgetsToParameters refreshes
		/// it before every calculation.
		/// </summary>
		private Parameters param;

		/// <summary>
		/// Kept across runs: InitSimulator only updates Param when the existing object already has
		/// the needed type, and otherwise replaces it.
		/// </summary>
		private Robust.IControl first, second;
		/// <summary>
		/// Stays null until the first Calculate; wExportGif_Click checks for that before exporting.
		/// </summary>
		private Robust.Simulator sim;
		private System.Windows.Forms.SaveFileDialog diaExportGif;
		private System.Windows.Forms.Timer playtimer;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public MainForm()
			{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Setting each box's Text fires the validation handlers wired in InitializeComponent.
			// While later boxes are still empty, CheckAllValues fails, so the Calculate state
			// settles only after the last box is filled.
			param = new Parameters();
			ParametersToWidgets();

			playtimer = new Timer();
			playtimer.Interval = 50;
			// Every 50 ms tick advances the trackbar by one sample during playback.
			playtimer.Tick += new EventHandler(PlayTick);
			}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
			{
			if( disposing )
				{
				if (components != null) 
					{
					components.Dispose();
					}
				}
			base.Dispose( disposing );
			}
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
			{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MainForm));
			this.wMainTab = new System.Windows.Forms.TabControl();
			this.wPropPage = new System.Windows.Forms.TabPage();
			this.wDisturbanceGroup = new System.Windows.Forms.GroupBox();
			this.wExtLevel = new System.Windows.Forms.TextBox();
			this.wExtLevelLabel = new System.Windows.Forms.Label();
			this.wSineWave = new System.Windows.Forms.TextBox();
			this.wExtremalDisturbance = new System.Windows.Forms.RadioButton();
			this.wSineDisturbance = new System.Windows.Forms.RadioButton();
			this.wSineLevelLabel = new System.Windows.Forms.Label();
			this.wSineLevel = new System.Windows.Forms.TextBox();
			this.wSineWaveLabel = new System.Windows.Forms.Label();
			this.wStartGroup = new System.Windows.Forms.GroupBox();
			this.wStartX2 = new System.Windows.Forms.TextBox();
			this.wStartX1 = new System.Windows.Forms.TextBox();
			this.wStartX2Label = new System.Windows.Forms.Label();
			this.wStartX1Label = new System.Windows.Forms.Label();
			this.wCalcProgress = new System.Windows.Forms.ProgressBar();
			this.wCalculate = new System.Windows.Forms.Button();
			this.wTimeGroup = new System.Windows.Forms.GroupBox();
			this.wTimeDelta = new System.Windows.Forms.TextBox();
			this.wTimeInterval = new System.Windows.Forms.TextBox();
			this.wTimeDeltaLabel = new System.Windows.Forms.Label();
			this.wTimeIntervalLabel = new System.Windows.Forms.Label();
			this.wGraphPage = new System.Windows.Forms.TabPage();
			this.wPlay = new System.Windows.Forms.Button();
			this.wExportGif = new System.Windows.Forms.Button();
			this.wDisturbanceGraph = new Widgets.ValueGraph();
			this.wControlGraph = new Widgets.ValueGraph();
			this.wOriginalPhase = new Widgets.PlaneGraph();
			this.wEqualPhase = new Widgets.PlaneGraph();
			this.wTimeLabel = new System.Windows.Forms.Label();
			this.wTimeValue = new System.Windows.Forms.Label();
			this.wTimeTrack = new System.Windows.Forms.TrackBar();
			this.diaExportGif = new System.Windows.Forms.SaveFileDialog();
			this.wMainTab.SuspendLayout();
			this.wPropPage.SuspendLayout();
			this.wDisturbanceGroup.SuspendLayout();
			this.wStartGroup.SuspendLayout();
			this.wTimeGroup.SuspendLayout();
			this.wGraphPage.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.wTimeTrack)).BeginInit();
			this.SuspendLayout();
			// 
			// wMainTab
			// 
			this.wMainTab.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.wMainTab.Controls.Add(this.wPropPage);
			this.wMainTab.Controls.Add(this.wGraphPage);
			this.wMainTab.Location = new System.Drawing.Point(8, 8);
			this.wMainTab.Name = "wMainTab";
			this.wMainTab.SelectedIndex = 0;
			this.wMainTab.Size = new System.Drawing.Size(876, 652);
			this.wMainTab.TabIndex = 0;
			// 
			// wPropPage
			// 
			this.wPropPage.Controls.Add(this.wDisturbanceGroup);
			this.wPropPage.Controls.Add(this.wStartGroup);
			this.wPropPage.Controls.Add(this.wCalcProgress);
			this.wPropPage.Controls.Add(this.wCalculate);
			this.wPropPage.Controls.Add(this.wTimeGroup);
			this.wPropPage.Location = new System.Drawing.Point(4, 25);
			this.wPropPage.Name = "wPropPage";
			this.wPropPage.Size = new System.Drawing.Size(868, 623);
			this.wPropPage.TabIndex = 0;
			this.wPropPage.Text = "Properties";
			// 
			// wDisturbanceGroup
			// 
			this.wDisturbanceGroup.Controls.Add(this.wExtLevel);
			this.wDisturbanceGroup.Controls.Add(this.wExtLevelLabel);
			this.wDisturbanceGroup.Controls.Add(this.wSineWave);
			this.wDisturbanceGroup.Controls.Add(this.wExtremalDisturbance);
			this.wDisturbanceGroup.Controls.Add(this.wSineDisturbance);
			this.wDisturbanceGroup.Controls.Add(this.wSineLevelLabel);
			this.wDisturbanceGroup.Controls.Add(this.wSineLevel);
			this.wDisturbanceGroup.Controls.Add(this.wSineWaveLabel);
			this.wDisturbanceGroup.Location = new System.Drawing.Point(16, 120);
			this.wDisturbanceGroup.Name = "wDisturbanceGroup";
			this.wDisturbanceGroup.Size = new System.Drawing.Size(432, 144);
			this.wDisturbanceGroup.TabIndex = 5;
			this.wDisturbanceGroup.TabStop = false;
			this.wDisturbanceGroup.Text = "Disturbance";
			// 
			// wExtLevel
			// 
			this.wExtLevel.Location = new System.Drawing.Point(96, 112);
			this.wExtLevel.Name = "wExtLevel";
			this.wExtLevel.Size = new System.Drawing.Size(88, 22);
			this.wExtLevel.TabIndex = 7;
			this.wExtLevel.Text = "";
			this.wExtLevel.TextChanged += new EventHandler(ValidateDoublePositive);
			// 
			// wExtLevelLabel
			// 
			this.wExtLevelLabel.Location = new System.Drawing.Point(32, 114);
			this.wExtLevelLabel.Name = "wExtLevelLabel";
			this.wExtLevelLabel.Size = new System.Drawing.Size(64, 19);
			this.wExtLevelLabel.TabIndex = 6;
			this.wExtLevelLabel.Text = "Level";
			// 
			// wSineWave
			// 
			this.wSineWave.Location = new System.Drawing.Point(336, 48);
			this.wSineWave.Name = "wSineWave";
			this.wSineWave.Size = new System.Drawing.Size(88, 22);
			this.wSineWave.TabIndex = 5;
			this.wSineWave.Text = "";
			this.wSineWave.TextChanged += new EventHandler(ValidateDoublePositive);
			// 
			// wExtremalDisturbance
			// 
			this.wExtremalDisturbance.Location = new System.Drawing.Point(16, 88);
			this.wExtremalDisturbance.Name = "wExtremalDisturbance";
			this.wExtremalDisturbance.Size = new System.Drawing.Size(408, 24);
			this.wExtremalDisturbance.TabIndex = 1;
			this.wExtremalDisturbance.Text = "Extremal";
			this.wExtremalDisturbance.CheckedChanged += new EventHandler(ValidateControlSelect);
			// 
			// wSineDisturbance
			// 
			this.wSineDisturbance.Location = new System.Drawing.Point(16, 24);
			this.wSineDisturbance.Name = "wSineDisturbance";
			this.wSineDisturbance.Size = new System.Drawing.Size(408, 24);
			this.wSineDisturbance.TabIndex = 0;
			this.wSineDisturbance.Text = "Sinusoid";
			this.wSineDisturbance.CheckedChanged += new EventHandler(ValidateControlSelect);
			// 
			// wSineLevelLabel
			// 
			this.wSineLevelLabel.Location = new System.Drawing.Point(32, 50);
			this.wSineLevelLabel.Name = "wSineLevelLabel";
			this.wSineLevelLabel.Size = new System.Drawing.Size(64, 19);
			this.wSineLevelLabel.TabIndex = 4;
			this.wSineLevelLabel.Text = "Level";
			// 
			// wSineLevel
			// 
			this.wSineLevel.Location = new System.Drawing.Point(96, 48);
			this.wSineLevel.Name = "wSineLevel";
			this.wSineLevel.Size = new System.Drawing.Size(88, 22);
			this.wSineLevel.TabIndex = 4;
			this.wSineLevel.Text = "";
			this.wSineLevel.TextChanged += new EventHandler(ValidateDoublePositive);
			// 
			// wSineWaveLabel
			// 
			this.wSineWaveLabel.Location = new System.Drawing.Point(248, 50);
			this.wSineWaveLabel.Name = "wSineWaveLabel";
			this.wSineWaveLabel.Size = new System.Drawing.Size(88, 19);
			this.wSineWaveLabel.TabIndex = 4;
			this.wSineWaveLabel.Text = "Wave length";
			// 
			// wStartGroup
			// 
			this.wStartGroup.Controls.Add(this.wStartX2);
			this.wStartGroup.Controls.Add(this.wStartX1);
			this.wStartGroup.Controls.Add(this.wStartX2Label);
			this.wStartGroup.Controls.Add(this.wStartX1Label);
			this.wStartGroup.Location = new System.Drawing.Point(16, 16);
			this.wStartGroup.Name = "wStartGroup";
			this.wStartGroup.Size = new System.Drawing.Size(200, 88);
			this.wStartGroup.TabIndex = 2;
			this.wStartGroup.TabStop = false;
			this.wStartGroup.Text = "Start point";
			// 
			// wStartX2
			// 
			this.wStartX2.Location = new System.Drawing.Point(104, 56);
			this.wStartX2.Name = "wStartX2";
			this.wStartX2.Size = new System.Drawing.Size(88, 22);
			this.wStartX2.TabIndex = 3;
			this.wStartX2.Text = "";
			this.wStartX2.TextChanged += new EventHandler(ValidateDouble);
			// 
			// wStartX1
			// 
			this.wStartX1.Location = new System.Drawing.Point(104, 24);
			this.wStartX1.Name = "wStartX1";
			this.wStartX1.Size = new System.Drawing.Size(88, 22);
			this.wStartX1.TabIndex = 2;
			this.wStartX1.Text = "";
			this.wStartX1.TextChanged += new EventHandler(ValidateDouble);
			// 
			// wStartX2Label
			// 
			this.wStartX2Label.Location = new System.Drawing.Point(8, 58);
			this.wStartX2Label.Name = "wStartX2Label";
			this.wStartX2Label.Size = new System.Drawing.Size(88, 19);
			this.wStartX2Label.TabIndex = 1;
			this.wStartX2Label.Text = "x2 position";
			// 
			// wStartX1Label
			// 
			this.wStartX1Label.Location = new System.Drawing.Point(8, 26);
			this.wStartX1Label.Name = "wStartX1Label";
			this.wStartX1Label.Size = new System.Drawing.Size(88, 19);
			this.wStartX1Label.TabIndex = 0;
			this.wStartX1Label.Text = "x1 position";
			// 
			// wCalcProgress
			// 
			this.wCalcProgress.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.wCalcProgress.Location = new System.Drawing.Point(112, 588);
			this.wCalcProgress.Maximum = 0;
			this.wCalcProgress.Name = "wCalcProgress";
			this.wCalcProgress.Size = new System.Drawing.Size(748, 23);
			this.wCalcProgress.TabIndex = 1;
			// 
			// wCalculate
			// 
			this.wCalculate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.wCalculate.Location = new System.Drawing.Point(16, 588);
			this.wCalculate.Name = "wCalculate";
			this.wCalculate.Size = new System.Drawing.Size(88, 23);
			this.wCalculate.TabIndex = 0;
			this.wCalculate.Text = "Calculate";
			this.wCalculate.Click += new EventHandler(wCalculate_Click);
			// 
			// wTimeGroup
			// 
			this.wTimeGroup.Controls.Add(this.wTimeDelta);
			this.wTimeGroup.Controls.Add(this.wTimeInterval);
			this.wTimeGroup.Controls.Add(this.wTimeDeltaLabel);
			this.wTimeGroup.Controls.Add(this.wTimeIntervalLabel);
			this.wTimeGroup.Location = new System.Drawing.Point(248, 16);
			this.wTimeGroup.Name = "wTimeGroup";
			this.wTimeGroup.Size = new System.Drawing.Size(200, 88);
			this.wTimeGroup.TabIndex = 4;
			this.wTimeGroup.TabStop = false;
			this.wTimeGroup.Text = "Time";
			// 
			// wTimeDelta
			// 
			this.wTimeDelta.Location = new System.Drawing.Point(104, 56);
			this.wTimeDelta.Name = "wTimeDelta";
			this.wTimeDelta.Size = new System.Drawing.Size(88, 22);
			this.wTimeDelta.TabIndex = 3;
			this.wTimeDelta.Text = "";
			this.wTimeDelta.TextChanged += new EventHandler(ValidateDoublePositive);
			// 
			// wTimeInterval
			// 
			this.wTimeInterval.Location = new System.Drawing.Point(104, 24);
			this.wTimeInterval.Name = "wTimeInterval";
			this.wTimeInterval.Size = new System.Drawing.Size(88, 22);
			this.wTimeInterval.TabIndex = 2;
			this.wTimeInterval.Text = "";
			this.wTimeInterval.TextChanged += new EventHandler(ValidateDoublePositive);
			// 
			// wTimeDeltaLabel
			// 
			this.wTimeDeltaLabel.Location = new System.Drawing.Point(8, 58);
			this.wTimeDeltaLabel.Name = "wTimeDeltaLabel";
			this.wTimeDeltaLabel.Size = new System.Drawing.Size(72, 19);
			this.wTimeDeltaLabel.TabIndex = 1;
			this.wTimeDeltaLabel.Text = "Time delta";
			// 
			// wTimeIntervalLabel
			// 
			this.wTimeIntervalLabel.Location = new System.Drawing.Point(8, 26);
			this.wTimeIntervalLabel.Name = "wTimeIntervalLabel";
			this.wTimeIntervalLabel.Size = new System.Drawing.Size(88, 19);
			this.wTimeIntervalLabel.TabIndex = 0;
			this.wTimeIntervalLabel.Text = "Time interval";
			// 
			// wGraphPage
			// 
			this.wGraphPage.Controls.Add(this.wPlay);
			this.wGraphPage.Controls.Add(this.wExportGif);
			this.wGraphPage.Controls.Add(this.wDisturbanceGraph);
			this.wGraphPage.Controls.Add(this.wControlGraph);
			this.wGraphPage.Controls.Add(this.wOriginalPhase);
			this.wGraphPage.Controls.Add(this.wEqualPhase);
			this.wGraphPage.Controls.Add(this.wTimeLabel);
			this.wGraphPage.Controls.Add(this.wTimeValue);
			this.wGraphPage.Controls.Add(this.wTimeTrack);
			this.wGraphPage.Location = new System.Drawing.Point(4, 25);
			this.wGraphPage.Name = "wGraphPage";
			this.wGraphPage.Size = new System.Drawing.Size(868, 623);
			this.wGraphPage.TabIndex = 1;
			this.wGraphPage.Text = "Graphics";
			this.wGraphPage.SizeChanged += new EventHandler(wGraphPage_SizeChanged);
			// 
			// wPlay
			// 
			this.wPlay.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.wPlay.Location = new System.Drawing.Point(8, 588);
			this.wPlay.Name = "wPlay";
			this.wPlay.Size = new System.Drawing.Size(88, 23);
			this.wPlay.TabIndex = 4;
			this.wPlay.Text = "Play";
			this.wPlay.Click += new EventHandler(wPlay_Click);
			// 
			// wExportGif
			// 
			this.wExportGif.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.wExportGif.Location = new System.Drawing.Point(772, 233);
			this.wExportGif.Name = "wExportGif";
			this.wExportGif.Size = new System.Drawing.Size(88, 23);
			this.wExportGif.TabIndex = 5;
			this.wExportGif.Text = "Export...";
			this.wExportGif.Click += new EventHandler(wExportGif_Click);
			// 
			// wDisturbanceGraph
			// 
			this.wDisturbanceGraph.Caption = "Disturbance";
			this.wDisturbanceGraph.Location = new System.Drawing.Point(8, 416);
			this.wDisturbanceGraph.Name = "wDisturbanceGraph";
			this.wDisturbanceGraph.ShowCurrent = true;
			this.wDisturbanceGraph.ShowMinmax = true;
			this.wDisturbanceGraph.Size = new System.Drawing.Size(852, 150);
			this.wDisturbanceGraph.TabIndex = 3;
			// 
			// wControlGraph
			// 
			this.wControlGraph.Caption = "Control";
			this.wControlGraph.Location = new System.Drawing.Point(8, 264);
			this.wControlGraph.Name = "wControlGraph";
			this.wControlGraph.ShowCurrent = true;
			this.wControlGraph.ShowMinmax = true;
			this.wControlGraph.Size = new System.Drawing.Size(852, 150);
			this.wControlGraph.TabIndex = 2;
			// 
			// wOriginalPhase
			// 
			this.wOriginalPhase.Caption = "Original";
			this.wOriginalPhase.Location = new System.Drawing.Point(272, 8);
			this.wOriginalPhase.MaximumBounds = true;
			this.wOriginalPhase.Name = "wOriginalPhase";
			this.wOriginalPhase.ShowSize = true;
			this.wOriginalPhase.Size = new System.Drawing.Size(256, 256);
			this.wOriginalPhase.TabIndex = 1;
			// 
			// wEqualPhase
			// 
			this.wEqualPhase.Caption = "Equivalent";
			this.wEqualPhase.Location = new System.Drawing.Point(8, 8);
			this.wEqualPhase.MaximumBounds = true;
			this.wEqualPhase.Name = "wEqualPhase";
			this.wEqualPhase.ShowSize = true;
			this.wEqualPhase.Size = new System.Drawing.Size(256, 256);
			this.wEqualPhase.TabIndex = 0;
			// 
			// wTimeLabel
			// 
			this.wTimeLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.wTimeLabel.Location = new System.Drawing.Point(8, 564);
			this.wTimeLabel.Name = "wTimeLabel";
			this.wTimeLabel.Size = new System.Drawing.Size(40, 23);
			this.wTimeLabel.TabIndex = 1;
			this.wTimeLabel.Text = "Time:";
			// 
			// wTimeValue
			// 
			this.wTimeValue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.wTimeValue.Location = new System.Drawing.Point(48, 564);
			this.wTimeValue.Name = "wTimeValue";
			this.wTimeValue.Size = new System.Drawing.Size(48, 23);
			this.wTimeValue.TabIndex = 2;
			// 
			// wTimeTrack
			// 
			this.wTimeTrack.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.wTimeTrack.Location = new System.Drawing.Point(104, 564);
			this.wTimeTrack.Maximum = 0;
			this.wTimeTrack.Name = "wTimeTrack";
			this.wTimeTrack.Size = new System.Drawing.Size(756, 53);
			this.wTimeTrack.TabIndex = 3;
			this.wTimeTrack.ValueChanged += new EventHandler(wTimeTrack_ValueChanged);
			// 
			// diaExportGif
			// 
			this.diaExportGif.DefaultExt = "gif";
			this.diaExportGif.Filter = "Animated GIF files (*.gif)|*.gif";
			this.diaExportGif.InitialDirectory = ".";
			this.diaExportGif.Title = "Export to file...";
			// 
			// MainForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
			this.ClientSize = new System.Drawing.Size(892, 668);
			this.Controls.Add(this.wMainTab);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MinimumSize = new System.Drawing.Size(800, 600);
			this.Name = "MainForm";
			this.Text = "Pendulum Control Simulator";
			this.wMainTab.ResumeLayout(false);
			this.wPropPage.ResumeLayout(false);
			this.wDisturbanceGroup.ResumeLayout(false);
			this.wStartGroup.ResumeLayout(false);
			this.wTimeGroup.ResumeLayout(false);
			this.wGraphPage.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.wTimeTrack)).EndInit();
			this.ResumeLayout(false);

			}
		#endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		private static void Main() 
		{
			Application.Run(new MainForm());
		}

		/// <summary>
		/// Formats with the invariant culture so the text parses back unchanged in
		/// WidgetsToParameters and the Check methods.
		/// </summary>
		private void ParametersToWidgets()
			{   
			CultureInfo c = CultureInfo.InvariantCulture;
			wStartX1.Text = param.StartX1.ToString(c);
			wStartX2.Text = param.StartX2.ToString(c);
			wTimeInterval.Text = param.TimeInterval.ToString(c);
			wTimeDelta.Text = param.TimeDelta.ToString(c);

			wSineLevel.Text = param.Sin_Level.ToString(c);
			wSineWave.Text = param.Sin_Wave.ToString(c);
			wExtLevel.Text = param.Ext_Level.ToString(c);
			// Setting Checked raises CheckedChanged, which re-runs ValidateControlSelect.
			if(param.Disturbance == Disturbance.Sinusoid)
				wSineDisturbance.Checked = true;
			else
				wExtremalDisturbance.Checked = true;
			
			}

		/// <summary>
		/// Double.Parse throws on malformed text, so this relies on the boxes having passed
		/// CheckAllValues, which also decides wCalculate.Enabled.
		/// </summary>
		private void WidgetsToParameters()
			{
			CultureInfo c = CultureInfo.InvariantCulture;
			param.StartX1 = Double.Parse(wStartX1.Text, c);
			param.StartX2 = Double.Parse(wStartX2.Text, c);
			param.TimeInterval = Double.Parse(wTimeInterval.Text, c);
			param.TimeDelta = Double.Parse(wTimeDelta.Text, c);

			param.Sin_Level = Double.Parse(wSineLevel.Text, c);
			param.Sin_Wave = Double.Parse(wSineWave.Text, c);
			param.Ext_Level = Double.Parse(wExtLevel.Text, c);
			if(wSineDisturbance.Checked)
				param.Disturbance = Disturbance.Sinusoid;
			else
				param.Disturbance = Disturbance.Extremal;				
			}

		/// <summary>
		/// Order matters: old drawings are cleared before sim is rebuilt, and the trackbar maximum
		/// is set to 0 so slider moves cannot index into arrays that the new run has not filled
		/// yet.
		/// </summary>
		private void wCalculate_Click(object sender, System.EventArgs e)
			{
			UnloadResults();
			WidgetsToParameters();
			InitSimulator();
			wCalculate.Enabled = false;
			// The progress bar's range is the simulator's CalculationTime, and
			// CalculationsProgress reports within that range.
			wCalcProgress.Maximum = sim.CalculationTime;
			wCalcProgress.Value = wTimeTrack.Maximum = 0;
			AsyncCalculation ac = new AsyncCalculation(sim);
			ac.CalculationsCompleted += new CalcCompletedDelegate(CalculationsCompleted);
			ac.CalculationsFailed += new CalcFailedDelegate(CalculationsFailed);
			ac.CalculationsProgress += new CalcProgressDelegate(CalculationsProgress);
			ac.StartCalculations();
			}

		/// <summary>
		/// Called when the run ends; sets the slider range to the sample count minus one, so 101
		/// time samples give positions 0 to 100.
		/// </summary>
		private void CalculationsCompleted()
			{
			LoadResults();
			wTimeTrack.Maximum = sim.GetTimeAxis().Length - 1;
			wTimeTrack.Value = 0;
			// Value was already 0, so assigning 0 raises no ValueChanged; the time label is
			// therefore written here directly.
			wTimeValue.Text = sim.GetTimeAxis()[0].ToString("F", CultureInfo.InvariantCulture);
			}
		
		private void CalculationsFailed(Exception ex)
			{
			MessageBox.Show(ex.Message, "Errors", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		
		/// <summary>
		/// ProgressBar throws ArgumentOutOfRangeException if ready falls outside 0 to Maximum.
		/// </summary>
		private void CalculationsProgress(int ready)
			{
			wCalcProgress.Value = ready;
			}

		private void InitSimulator()
			{
			// The model object p supplies the matrices and coefficients that are shared by both
			// controls and the simulator.
			Pendulum p = new Pendulum();
        
			RobustControlParam rp = new RobustControlParam(p.A, p.B, p.C,
                0, // discrete integration method = RPRK
				1, // control func = direct
				p.Mu, p.ExpNu, p.M, // mi[2], nu[2], mismatch coefs
				0, // start time
				param.TimeInterval, // calculation time
				param.TimeDelta, // time delta
                0.1, // initial step = 0.1
                true);
			// The is test is false for null, so the first run constructs the control and later
			// runs only swap in the new parameters.
			if(first is RobustControl) 
				((RobustControl)first).Param = rp;    
			else
				first = new RobustControl(rp);
		

			// The disturbance choice can change between runs, so the type test replaces second
			// when the stored object is the other kind.
			if(param.Disturbance == Disturbance.Sinusoid)
				{
                SinusControlParam cp = new SinusControlParam(new double[] {param.Sin_Level}, new double[] {param.Sin_Wave});
				if(second is SinusControl)
					((SinusControl)second).Param = cp;
				else
					second = new SinusControl(cp);
				}
			else
				{
				int discrType = 0; // RPRK
				int controlFunc = 1;
				double[] Lambda = new double[] {param.Ext_Level};
				double startTime = 0;
                double initialStep = 0.2;
                int sturmtries = 15;
                double sturmdelta = 4;
                bool osin = false;

                SwitchControlParam cp = new SwitchControlParam(p.A, p.B, p.C, discrType, controlFunc, p.Mu, Lambda, 
                    p.M, startTime, param.TimeInterval, param.TimeDelta, initialStep, sturmdelta, sturmtries, osin);
				if(second is SwitchControl)
					((SwitchControl)second).Param = cp;
				else
					second = new SwitchControl(cp);
				}
			
			double[] startPos = new double[] {param.StartX1, param.StartX2};
            // All three parameter sets use the same start time, interval and delta, which keeps
            // the controls in step with the simulator.
            SimulatorParam sp = new SimulatorParam(p.A, p.B, p.C, startPos,
				0, // start time
				param.TimeInterval, // calculation time
				param.TimeDelta, // time delta
				first, second);
			if(sim != null)
				sim.Param = sp;
			else
				sim = new Simulator(sp);
			}

		/// <summary>
		/// Drawings and data are cleared while redraw is suspended, so each graph repaints once
		/// instead of after every change.
		/// </summary>
		private void UnloadResults()
			{
			SuspendAllRedraw();

			wEqualPhase.ClearDrawings();
			wOriginalPhase.ClearDrawings();

			wControlGraph.ClearDrawings();
			wDisturbanceGraph.ClearDrawings();

			wControlGraph.Data = wDisturbanceGraph.Data = null;
			wControlGraph.Axis = wDisturbanceGraph.Axis = null;

			ResumeAllRedraw();
			}

		/// <summary>
		/// The same point array feeds both the polyline and the index drawing, so the index marker
		/// sits on the plotted path. Both value graphs share one time axis.
		/// </summary>
		private void LoadResults()
			{
			SuspendAllRedraw();

			PointF[] equal = ToPoints(sim.GetEquivalentPositions());
			wEqualPhase.AddDrawing(new PolylineDrawing(equal));
			wEqualPhase.AddDrawing(new PointIndexDrawing(equal));

			PointF[] original = ToPoints(sim.GetPositions());
			wOriginalPhase.AddDrawing(new PolylineDrawing(original));
			wOriginalPhase.AddDrawing(new PointIndexDrawing(original));

			wControlGraph.Axis = wDisturbanceGraph.Axis = ToFloats(sim.GetTimeAxis());
			wControlGraph.Data = FirstComponent(sim.GetControls());
			wDisturbanceGraph.Data = FirstComponent(sim.GetDisturbances());

			ResumeAllRedraw();
			}
		/// <summary>
		/// Uses only elements 0 and 1 of each state vector as x and y; a vector shorter than two
		/// throws.
		/// </summary>
		private static PointF[] ToPoints(double[][] v)
			{
			PointF[] res = new PointF[v.Length];
			for(int i = 0; i < v.Length; ++i)
				res[i] = new PointF((float)v[i][0], (float)v[i][1]);
			return res;
			}
		private static float[] ToFloats(double[] v)
			{
			float[] res = new float[v.Length];
			for(int i = 0; i < v.Length; ++i)
				res[i] = (float)v[i];
			return res;
			}
		/// <summary>
		/// Only the first component of each control or disturbance vector is plotted.
		/// </summary>
		private static float[] FirstComponent(double[][] v)
			{
			float[] res = new float[v.Length];
			for(int i = 0; i < v.Length; ++i)
				res[i] = (float)v[i][0];
			return res;
			}

		/// <summary>
		/// Must be paired with ResumeAllRedraw; every caller suspends and resumes within one
		/// method.
		/// </summary>
		private void SuspendAllRedraw()
			{
			wEqualPhase.SuspendRedraw();
			wOriginalPhase.SuspendRedraw();
			
			wControlGraph.SuspendRedraw();
			wDisturbanceGraph.SuspendRedraw();
			}
		private void ResumeAllRedraw()
			{
			wEqualPhase.ResumeRedraw();
			wOriginalPhase.ResumeRedraw();
			
			wControlGraph.ResumeRedraw();
			wDisturbanceGraph.ResumeRedraw();
			}

		/// <summary>
		/// The trackbar position doubles as an index into the time axis, because its Maximum is the
		/// axis length minus one.
		/// </summary>
		private void wTimeTrack_ValueChanged(object sender, System.EventArgs e)
			{
			SetIndex(wTimeTrack.Value);
			wTimeValue.Text = sim.GetTimeAxis()[wTimeTrack.Value].ToString("F", CultureInfo.InvariantCulture);
			wTimeValue.Refresh();
			}
		private void SetIndex(int index)
			{
			// Gathers the index-aware drawings from all four graphs; foreach casts each element to
			// IIndex.
			ArrayList l = new ArrayList();
			l.AddRange(wEqualPhase.SelectIndexed());
			l.AddRange(wOriginalPhase.SelectIndexed());
			l.AddRange(wControlGraph.SelectIndexed());
			l.AddRange(wDisturbanceGraph.SelectIndexed());

			SuspendAllRedraw();

			foreach(IIndex g in l)
				g.Index = index;

			ResumeAllRedraw();
			}

		/// <summary>
		/// Any parse failure returns false, so an empty box is invalid.
		/// </summary>
		private bool CheckDouble(string s)
			{
			try
				{
				Double.Parse(s, CultureInfo.InvariantCulture);
				}
			catch
				{
				return false;
				}
			return true;
			}
		/// <summary>
		/// Zero is accepted and negatives are rejected: "0" returns true and "-0.5" returns false.
		/// </summary>
		private bool CheckDoublePositive(string s)
			{
			double d;
			try
				{
				d = Double.Parse(s, CultureInfo.InvariantCulture);
				}
			catch
				{
				return false;
				}
			if(d < 0)
				return false;
			return true;
			}
		private bool CheckAllValues()
			{
			// The start coordinates may be negative; the interval, the delta and the disturbance
			// settings may not.
			if(CheckDouble(wStartX1.Text) && CheckDouble(wStartX2.Text) &&
				CheckDoublePositive(wTimeInterval.Text) && CheckDoublePositive(wTimeDelta.Text) &&
				CheckDoublePositive(wSineLevel.Text) && CheckDoublePositive(wSineWave.Text) && 
				CheckDoublePositive(wExtLevel.Text))
				return true;
			return false;
			}
		/// <summary>
		/// Colours the edited box pink when it is invalid, then re-checks all fields, because the
		/// button depends on every box and not only this one.
		/// </summary>
		private void ValidateDouble(object sender, System.EventArgs e)
			{
			Control c = (Control)sender;
			if(CheckDouble(c.Text))
				c.BackColor = SystemColors.Window;
			else
				c.BackColor = Color.LightPink;
			wCalculate.Enabled = CheckAllValues();
			wCalcProgress.Value = 0;
			}
		private void ValidateDoublePositive(object sender, System.EventArgs e)
			{
			Control c = (Control)sender;
			if(CheckDoublePositive(c.Text))
				c.BackColor = SystemColors.Window;
			else
				c.BackColor = Color.LightPink;
			wCalculate.Enabled = CheckAllValues();
			wCalcProgress.Value = 0;
			}

		/// <summary>
		/// Playback always restarts at the first sample and stops on its own at the last.
		/// </summary>
		private void wPlay_Click(object sender, System.EventArgs e)
			{
			wTimeTrack.Value = 0;
			playtimer.Start();
			}
		private void PlayTick(object sender, EventArgs e)
			{
			// At the last sample the timer stops; otherwise each tick moves one step, so 100 steps
			// take about 5 seconds.
			if(wTimeTrack.Value == wTimeTrack.Maximum)
				{
				playtimer.Stop();
				}
			else
				wTimeTrack.Value++;
			}

		/// <summary>
		/// The phase plots are square, with a side set by the smaller of the spare height and half
		/// the width. With the designer's 868 by 623 page, min(623-391+24, 434-12) = 256. Bottom
		/// counts the page's top offset of 25, so 648-384 puts the control graph at 264, the
		/// designer's spot.
		/// </summary>
		private void wGraphPage_SizeChanged(object sender, System.EventArgs e)
			{
			int min = Math.Min(wGraphPage.Height - 391 + 24, wGraphPage.Width / 2 - 12);
			wEqualPhase.Bounds = new Rectangle(8, 8, min, min);
			wOriginalPhase.Bounds = new Rectangle(8 + min + 8, 8, min, min);
			wControlGraph.Bounds = new Rectangle(8, wGraphPage.Bottom - 384, wGraphPage.Width - 16, 150);
			wDisturbanceGraph.Bounds = new Rectangle(8, wGraphPage.Bottom - 232, wGraphPage.Width - 16, 150);
			}
		/// <summary>
		/// Changing the disturbance radio buttons re-evaluates the Calculate button.
		/// </summary>
		private void ValidateControlSelect(object sender, System.EventArgs e)
			{
			wCalculate.Enabled = CheckAllValues();
			}
		private void wExportGif_Click(object sender, System.EventArgs e)
			{
			// Export needs a finished simulator and a confirmed file name.
			if(sim != null && diaExportGif.ShowDialog() == DialogResult.OK)
				{			
				AnimatedGifEncoder gifenc = new AnimatedGifEncoder();
				gifenc.Start(diaExportGif.FileName);
				
				gifenc.SetRepeat(0);

				SuspendAllRedraw();

				// Scratch bitmaps match each graph's current size. The frame b is as wide as the
				// control graph and as tall as a phase plot plus both value graphs.
				Bitmap b1 = new Bitmap(wEqualPhase.Width, wEqualPhase.Height);
				Bitmap b2 = new Bitmap(wOriginalPhase.Width, wOriginalPhase.Height);
				Bitmap b3 = new Bitmap(wControlGraph.Width, wControlGraph.Height);
				Bitmap b4 = new Bitmap(wDisturbanceGraph.Width, wDisturbanceGraph.Height);
				Bitmap b = new Bitmap(b3.Width, b1.Height + b3.Height + b4.Height);
				Graphics bg = Graphics.FromImage(b);

				// Each time sample becomes one frame: SetIndex moves every graph's marker, and the
				// graphs are then rendered off-screen.
				for(int i = 0; i <= wTimeTrack.Maximum; ++i)
					{
					SetIndex(i);
					wEqualPhase.DrawToImage(b1);
					wOriginalPhase.DrawToImage(b2);
					wControlGraph.DrawToImage(b3);
					wDisturbanceGraph.DrawToImage(b4);
					// The composite bitmap is reused, so it is repainted with the control colour
					// to wipe the previous frame.
					bg.FillRectangle(new SolidBrush(SystemColors.Control), 0, 0, b.Width, b.Height);
					bg.DrawImageUnscaled(b1, 0, 0);
					bg.DrawImageUnscaled(b2, b1.Width + 8, 0);
					bg.DrawImageUnscaled(b3, 0, b1.Height);
					bg.DrawImageUnscaled(b4, 0, b1.Height + b3.Height);
					// The text column starts to the right of both phase plots.
					int gx = b1.Width + b2.Width + 16;
					CultureInfo inv = CultureInfo.InvariantCulture;
					bg.DrawString("Time: " + sim.GetTimeAxis()[i].ToString("F", inv), Font, Brushes.Black, gx, 16);
					bg.DrawString("Start position: (" + param.StartX1.ToString("F", inv) + ", " + 
						param.StartX2.ToString("F", inv) + ")", Font, Brushes.Black, gx, 48);
					bg.DrawString("Time interval = " + param.TimeInterval.ToString("F", inv) + 
						" with delta = " + param.TimeDelta.ToString("F", inv), Font, Brushes.Black, gx, 64);
					if(param.Disturbance == Disturbance.Sinusoid)
						{
						bg.DrawString("Sinusoidal disturbance", Font, Brushes.Black, gx, 80);
						bg.DrawString("with level " + param.Sin_Level.ToString("F", inv) + 
							" and wave length " + param.Sin_Wave.ToString("F", inv), Font, Brushes.Black, gx+16, 96);
						}
					else
						{
						bg.DrawString("Extremal disturbance", Font, Brushes.Black, gx, 80);
						bg.DrawString("with level " + param.Ext_Level.ToString("F", inv), Font, Brushes.Black, gx+16, 96);
						}
					// Every frame records the composite as it stands after that sample's drawing.
					gifenc.AddFrame(b);
					}
				// The encoder only completes the file in Finish, after the last frame.
				bg.Dispose();
				ResumeAllRedraw();
				gifenc.Finish();
				}
			}
	}
}
