/*
 * Checks the control laws and the simulator on the pendulum model. Without disturbance, the robust
 * control must stop the pendulum near the origin, and the robust flag must change the control
 * sequence. The sinusoidal and switching disturbances must give values traced by hand.
 * AsyncCalculation must raise its progress, completion and failure events in order on the calling
 * thread. Run installs the window's synchronization context and pumps messages until a completed
 * or failed event arrives.
 */
using System;
using System.Collections;
using Robust;
using Xunit;

namespace Pendulum.Tests
{
    public class RobustTests
    {
        static readonly Pendulum P = new Pendulum();

        // the control as InitSimulator makes it
        static RobustControl Control(bool robust)
        {
            return new RobustControl(new RobustControlParam(P.A, P.B, P.C, 0, 1, P.Mu, P.ExpNu, P.M, 0, 10, 0.05, 0.1, robust));
        }

        static Simulator Calculated(double delta, IControl first, IControl second)
        {
            // Start point (2, 1) on 0..10; with delta 0.05 the grid has round(10 / 0.05) = 200
            // steps and so 201 positions.
            Simulator sim = new Simulator(new SimulatorParam(P.A, P.B, P.C, new double[] { 2, 1 }, 0, 10, delta, first, second));
            // The progress callback is empty; the results are read straight after Calculate
            // returns on this thread.
            sim.Calculate(delegate(int ready) { });
            return sim;
        }

        static SinusControl Sinus(double level, double wave)
        {
            return new SinusControl(new SinusControlParam(new double[] { level }, new double[] { wave }));
        }

        [Fact]
        public void WithoutDisturbanceTheControlBringsThePendulumToTheOrigin()
        {
            // Level 0 makes the sinusoid zero throughout, so the control acts alone; after 200
            // steps both coordinates must lie within 0.05 of zero.
            double[][] x = Calculated(0.05, Control(true), Sinus(0, 10)).GetPositions();
            Assert.Equal(201, x.Length);
            Assert.True(Math.Abs(x[200][0]) < 0.05 && Math.Abs(x[200][1]) < 0.05);
        }

        [Fact]
        public void TheRobustFlagChangesTheControl()
        {
            // Both runs share the start point, the grid and the disturbance, so any difference in
            // the first control component comes from the robust flag alone.
            double[][] robust = Calculated(0.05, Control(true), Sinus(0, 10)).GetControls();
            double[][] plain = Calculated(0.05, Control(false), Sinus(0, 10)).GetControls();
            bool differ = false;
            for (int k = 0; k < robust.Length; k++)
                differ |= robust[k][0] != plain[k][0];
            Assert.True(differ);
        }

        [Fact]
        public void TheSinusoidHasItsLevelAndPeriod()
        {
            // Level 2, period 4: at t = 0, 1, 3, 4 the expected values 0, 2, -2, 0 are 2 sin(2 pi
            // t / 4), compared to 9 decimals.
            SinusControl v = Sinus(2, 4);
            Assert.Equal(0, v.GetControl(0, null)[0], 9);
            Assert.Equal(2, v.GetControl(1, null)[0], 9);
            Assert.Equal(-2, v.GetControl(3, null)[0], 9);
            Assert.Equal(0, v.GetControl(4, null)[0], 9);
        }

        [Fact]
        public void TheExtremalDisturbanceIsItsLevelButWhereItSwitchesInsideTheStep()
        {
            SwitchControl v = new SwitchControl(new SwitchControlParam(P.A, P.B, P.C, 0, 1, P.Mu, new double[] { 1.5 }, P.M,
                0, 10, 0.05, 0.2, 4, 15, false));
            // F(t) = e^{A(T - t)} turns by T - t; w = F(t_k) x = s is chosen so that
            // h(tau) = C' F(tau)' s = sin(tau - switch): -1 before the switch, +1 after
            double tk = 3, sw = tk + 0.3 * 0.05;
            // Passing Turn(s, tk - 10) as the state cancels F(tk) = e^{A(10 - tk)}, so the
            // forecast coordinates at tk come out as s itself.
            double[] s = { Math.Sin(10 - sw), Math.Cos(10 - sw) };
            // The switch lies 0.3 of a step into [3, 3.05]: -1.5 holds for 0.3 of the step and
            // +1.5 for 0.7, so the step average is 1.5 * (0.7 - 0.3) = 0.6, checked to 3 decimals.
            Assert.Equal(1.5 * (0.7 - 0.3), v.GetControl(tk, Turn(s, tk - 10))[0], 3);
            // no switch in the next step: the full level
            Assert.Equal(1.5, v.GetControl(tk + 0.05, Turn(s, tk + 0.05 - 10))[0], 9);
        }

        // e^{A a} x for the pendulum's A
        static double[] Turn(double[] x, double a)
        {
            // A rotation by a, so Turn(Turn(x, a), -a) gives x back.
            return new double[] { Math.Cos(a) * x[0] + Math.Sin(a) * x[1], -Math.Sin(a) * x[0] + Math.Cos(a) * x[1] };
        }

        [Fact]
        public void TheCalculationReportsItsStepsInOrderThenCompletes()
        {
            Simulator sim = new Simulator(new SimulatorParam(P.A, P.B, P.C, new double[] { 2, 1 }, 0, 10, 0.05, Control(true), Sinus(1, 10)));
            ArrayList events = Run(sim);
            // 200 progress events carrying 1, 2, ... 200, then "completed"; Raise drains the
            // shared queue first in, first out, whichever post runs first.
            Assert.Equal(sim.CalculationTime + 1, events.Count);
            for (int k = 0; k < sim.CalculationTime; k++)
                Assert.Equal(k + 1, events[k]);
            Assert.Equal("completed", events[events.Count - 1]);
        }

        [Fact]
        public void AZeroTimeDeltaFailsTheCalculation()
        {
            // A zero time delta gives zero steps; the exception thrown on the worker must reach
            // CalculationsFailed as the only event, and its message must mention "positive".
            Simulator sim = new Simulator(new SimulatorParam(P.A, P.B, P.C, new double[] { 2, 1 }, 0, 10, 0, Control(true), Sinus(1, 10)));
            Assert.Equal(0, sim.CalculationTime);
            ArrayList events = Run(sim);
            Assert.Single(events);
            Assert.Contains("positive", ((Exception)events[0]).Message);
        }

        // runs as MainForm does; records the events raised on this thread
        static ArrayList Run(Simulator sim)
        {
            // Only the installed context matters here; the window it returns is not used.
            Gui.Start();
            ArrayList events = new ArrayList();
            // Recorded so that each progress handler can check it runs on the thread that called
            // StartCalculations.
            int thread = Environment.CurrentManagedThreadId;
            bool done = false;
            AsyncCalculation ac = new AsyncCalculation(sim);
            ac.CalculationsProgress += delegate(int ready) { Assert.Equal(thread, Environment.CurrentManagedThreadId); events.Add(ready); };
            ac.CalculationsCompleted += delegate { events.Add("completed"); done = true; };
            ac.CalculationsFailed += delegate(Exception ex) { events.Add(ex); done = true; };
            ac.StartCalculations();
            // Both the completed and the failed handlers set done, so the pump ends on either
            // outcome.
            Gui.PumpUntil(() => done);
            return events;
        }
    }
}
