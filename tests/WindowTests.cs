/*
 * Drives the main window through Gui. The cases are its default tabs and fields, Calculate staying
 * disabled while a field is invalid, and the four graphs a calculation loads. They also cover an
 * interval too short for one step, the slider moving every current point, and the GIF export with
 * and without results. Each test builds a fresh window on the test thread, and tests run one at a
 * time under the assembly setting in Gui.cs.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using Widgets;
using Xunit;

namespace Pendulum.Tests
{
    public class WindowTests
    {
        [Fact]
        public void WindowStartsWithTheDefaults()
        {
            MainForm form = Gui.Start();
            TabControl tabs = Gui.Field<TabControl>(form, "wMainTab");
            Assert.Equal(new string[] { "Properties", "Graphics" },
                new string[] { tabs.TabPages[0].Text, tabs.TabPages[1].Text });
            Assert.NotNull(form.Icon);
            string[] fields = { "wStartX1", "wStartX2", "wTimeInterval", "wTimeDelta", "wSineLevel", "wSineWave", "wExtLevel" };
            string[] values = { "0", "0", "10", "0.05", "1", "10", "1" };
            for (int i = 0; i < fields.Length; i++)
                Assert.Equal(values[i], Gui.Field<TextBox>(form, fields[i]).Text);
            Assert.True(Gui.Field<RadioButton>(form, "wSineDisturbance").Checked);
        }

        [Fact]
        public void AnInvalidFieldKeepsCalculateDisabledWhenTheDisturbanceChanges()
        {
            MainForm form = Gui.Start();
            Gui.Field<TextBox>(form, "wStartX1").Text = "abc";
            // Changing the disturbance must not re-enable Calculate while wStartX1 holds text that
            // is not a number.
            Gui.Field<RadioButton>(form, "wExtremalDisturbance").Checked = true;
            Assert.False(Gui.Field<Button>(form, "wCalculate").Enabled);
        }

        [Fact]
        public void CalculateLoadsAllFourGraphs()
        {
            MainForm form = Gui.Calculated("2", "1");
            // 10 s at 0.05 s gives 200 steps, the slider's maximum.
            Assert.Equal(200, Gui.Field<TrackBar>(form, "wTimeTrack").Maximum);
            foreach (string phase in new string[] { "wEqualPhase", "wOriginalPhase" })
            {
                PlaneGraph g = Gui.Field<PlaneGraph>(form, phase);
                Assert.Single(g.SelectIndexed());
                Assert.False(g.View.IsEmpty);
            }
            // At index 0 the current point of the original phase is the start point, so its x is
            // 2.
            Assert.Equal(2f, Gui.Field<PlaneGraph>(form, "wOriginalPhase").SelectIndexed()[0].GetBounds().XMin);
            foreach (string value in new string[] { "wControlGraph", "wDisturbanceGraph" })
            {
                ValueGraph g = Gui.Field<ValueGraph>(form, value);
                // One value per grid time, 201 in all, with the last axis value at 10.
                Assert.Equal(201, g.Data.Length);
                Assert.Equal(10f, g.Axis[200], 4);
            }
        }

        [Fact]
        public void AnIntervalShorterThanHalfAStepDrawsTheStartPointAlone()
        {
            MainForm form = Gui.Start();
            // Against the default 0.05 step, 0.01 rounds to zero steps, so only the start point
            // remains, and drawing it into a bitmap must not fail.
            Gui.Field<TextBox>(form, "wTimeInterval").Text = "0.01";
            Gui.Click(form, "wCalculate_Click");
            PlaneGraph g = Gui.Field<PlaneGraph>(form, "wOriginalPhase");
            // Waits on the phase graph's indexed drawing rather than on the positive slider
            // maximum that Calculated waits for.
            Gui.PumpUntil(() => g.SelectIndexed().Length > 0);
            g.DrawToImage(new Bitmap(100, 100));
        }

        [Fact]
        public void TheSliderMovesEveryCurrentPointAndTheTime()
        {
            MainForm form = Gui.Calculated("2", "1");
            Gui.Field<TrackBar>(form, "wTimeTrack").Value = 7;
            int count = 0;
            foreach (string graph in new string[] { "wEqualPhase", "wOriginalPhase", "wControlGraph", "wDisturbanceGraph" })
                foreach (IIndex d in Gui.Field<GraphCollectionBase>(form, graph).SelectIndexed())
                {
                    Assert.Equal(7, d.Index);
                    count++;
                }
            // Four graphs with one indexed drawing each; index 7 at step 0.05 is time 0.35.
            Assert.Equal(4, count);
            Assert.Equal("0.35", Gui.Field<Label>(form, "wTimeValue").Text);
        }

        [Fact]
        public void ExportWritesAnAnimatedGifWithAFramePerTimeStep()
        {
            MainForm form = Gui.Calculated("2", "1");
            string file = Path.Combine(Path.GetTempPath(), "pendulum-export-test.gif");
            // Removes any file left by an earlier run, so the checks read this export only.
            File.Delete(file);
            Gui.AnswerSaveDialog(form, file);
            Gui.Click(form, "wExportGif_Click");

            byte[] head = new byte[6];
            using (FileStream s = File.OpenRead(file))
                s.Read(head, 0, 6);
            // The first six bytes must be the GIF89a signature, and the decoder must find one
            // frame per grid time, 201 in all.
            Assert.Equal("GIF89a", System.Text.Encoding.ASCII.GetString(head));
            using (Image gif = Image.FromFile(file))
                Assert.Equal(201, gif.GetFrameCount(FrameDimension.Time));
        }

        [Fact]
        public void ExportBeforeAnyCalculationWritesNothing()
        {
            MainForm form = Gui.Start();
            string file = Path.Combine(Path.GetTempPath(), "pendulum-export-none.gif");
            File.Delete(file);
            // The timer is stopped after the click in case no dialog appears to stop it.
            Timer answer = Gui.AnswerSaveDialog(form, file);
            Gui.Click(form, "wExportGif_Click");
            answer.Stop();
            // Without results, no file may be written.
            Assert.False(File.Exists(file));
        }
    }
}
