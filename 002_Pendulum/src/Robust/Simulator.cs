/*
 * Simulates the closed-loop model on the time grid and stores trajectories for the getters.
 * SimulatorParam adds the start state and the two IControl objects. At each grid point Calculate
 * asks First for u and Second for v. It then advances x by one Runge-Kutta step with B u + C v as
 * constant forcing, and it records F(t_k) x_k. The getters return null until a Calculate call has
 * finished.
 */
using System;

namespace Robust
{
    public class SimulatorParam : ModelParam
    {
        public readonly double[] StartPos;
        // the control u and the disturbance v
        public readonly IControl First;
        public readonly IControl Second;

        public SimulatorParam(double[,] A, double[,] B, double[,] C, double[] startPos, double startTime,
            double calcTime, double timeDelta, IControl first, IControl second)
            : base(A, B, C, startTime, calcTime, timeDelta)
        {
            this.StartPos = startPos;
            this.First = first;
            this.Second = second;
        }
    }

    // moves the model from StartPos by Runge-Kutta steps, u and v held over each step
    public class Simulator
    {
        private SimulatorParam param;

        // results, N + 1 values each
        private double[][] positions;
        private double[][] equivalents;
        private double[][] controls;
        private double[][] disturbances;

        public Simulator(SimulatorParam param)
        {
            this.param = param;
        }

        public SimulatorParam Param
        {
            get { return param; }
            set { this.param = value; }
        }

        // number of steps
        public int CalculationTime
        {
            get { return param.Steps; }
        }

        public double[] GetTimeAxis()
        {
            double[] res = new double[param.Steps + 1];
            for (int k = 0; k < res.Length; k++)
                res[k] = param.Time(k);
            return res;
        }

        public double[][] GetPositions()
        {
            return positions;
        }

        // F(t_k) x_k: where the free system would be at T
        public double[][] GetEquivalentPositions()
        {
            return equivalents;
        }

        public double[][] GetControls()
        {
            return controls;
        }

        public double[][] GetDisturbances()
        {
            return disturbances;
        }

        // runs the calculation, calling progress with the number of steps done
        public void Calculate(CalcProgressDelegate progress)
        {
            // Invalid parameters throw before any result is touched, so earlier results stay
            // available.
            if (!param.IsValid)
                throw new ArgumentException("Time delta and time interval must be positive");
            int n = param.Steps;
            // With maxStep equal to TimeDelta, each grid interval of the forecast takes a single
            // Runge-Kutta substep.
            double[][,] forecast = param.Forecasts(param.TimeDelta);
            double[][] x = new double[n + 1][];
            double[][] w = new double[n + 1][];
            double[][] u = new double[n + 1][];
            double[][] v = new double[n + 1][];
            // x[0] is the StartPos array itself, not a copy.
            x[0] = param.StartPos;
            for (int k = 0; k <= n; k++)
            {
                double t = param.Time(k);
                w[k] = Algebra.Multiply(forecast[k], x[k]);
                // Both controls are also evaluated at the last point k = N, so u and v have N + 1
                // entries like x, while the break skips stepping past T.
                u[k] = param.First.GetControl(t, x[k]);
                v[k] = param.Second.GetControl(t, x[k]);
                if (k == n)
                    break;
                double[] f = Algebra.Multiply(param.B, u[k]);
                double[] g = Algebra.Multiply(param.C, v[k]);
                for (int i = 0; i < f.Length; i++)
                    f[i] += g[i];
                x[k + 1] = Algebra.Step(param.A, x[k], f, param.TimeDelta);
                // progress receives 1 through N, one call per step; for example, N = 100 ends with
                // progress(100).
                progress(k + 1);
            }
            // The results are stored only after the loop finishes. An exception from a control or
            // from progress leaves the previous arrays in place.
            positions = x;
            equivalents = w;
            controls = u;
            disturbances = v;
        }
    }
}
