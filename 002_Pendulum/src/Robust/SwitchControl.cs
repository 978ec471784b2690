/*
 * Computes the extremal disturbance as the time average of a switching sign over the current grid
 * interval. Aim supplies the aim vector from the control side. The interval is cut into SturmDelta
 * equal parts. Where the sign differs at the two ends of a part, bisection with SignAt locates the
 * switch point, and the signed lengths are summed. SignAt re-forecasts F(tau) from the stored
 * F(t_k).
 */
namespace Robust
{
    // lambda bounds the disturbance; the switch inside a step is looked for in
    // sturmdelta equal parts of it and placed by sturmtries bisections
    public class SwitchControlParam : ExtremalControlParam
    {
        public readonly double SturmDelta;
        public readonly int SturmTries;

        public SwitchControlParam(double[,] A, double[,] B, double[,] C, int discrType, int controlFunc,
            double[] mu, double[] lambda, double[] M, double startTime, double calcTime, double timeDelta,
            double initialStep, double sturmdelta, int sturmtries, bool osin)
            : base(A, B, C, discrType, controlFunc, mu, lambda, M, startTime, calcTime, timeDelta, initialStep, osin)
        {
            this.SturmDelta = sturmdelta;
            this.SturmTries = sturmtries;
        }
    }

    // the extremal disturbance: v = lambda o the mean over [t_k, t_k + dt] of sgn(C' F(tau)' s)
    public class SwitchControl : ExtremalControl
    {
        public SwitchControl(SwitchControlParam param)
            : base(param)
        {
        }

        public override double[] GetControl(double t, double[] x)
        {
            int k = param.Index(t);
            // The control's matrix B and bound Mu enter the aim with sign -1 when IsRobust is set.
            double[] s = Aim(k, x, param.B, param.Mu, -1);
            SwitchControlParam sturm = (SwitchControlParam)param;
            // The cast truncates, so a SturmDelta of 4.7 gives 4 parts.
            int parts = (int)sturm.SturmDelta;
            double part = param.TimeDelta / parts;
            double[] v = new double[param.Nu.Length];
            for (int j = 0; j < v.Length; j++)
            {
                double sum = 0;
                double a = param.Time(k);
                double sa = SignAt(k, a, s, j);
                for (int p = 1; p <= parts; p++)
                {
                    double b = param.Time(k) + p * part;
                    double sb = SignAt(k, b, s, j);
                    // Equal end signs count the whole part at that sign; two switches inside one
                    // part cancel out unseen.
                    if (sa == sb)
                        sum += sa * part;
                    else
                    {
                        double lo = a, hi = b;
                        // Each try halves the bracket, leaving a width of part / 2^SturmTries.
                        for (int i = 0; i < sturm.SturmTries; i++)
                        {
                            double mid = (lo + hi) / 2;
                            if (SignAt(k, mid, s, j) == sa)
                                lo = mid;
                            else
                                hi = mid;
                        }
                        double c = (lo + hi) / 2;
                        // For example, a = 0, b = 0.1, c = 0.03, sa = 1 and sb = -1 add 0.03 -
                        // 0.07 = -0.04.
                        sum += sa * (c - a) + sb * (b - c);
                    }
                    a = b;
                    sa = sb;
                }
                // sum / TimeDelta is the mean sign in [-1, 1]; for example, -0.04 over 0.1 gives
                // v_j = -0.4 Nu_j.
                v[j] = param.Nu[j] * sum / param.TimeDelta;
            }
            return v;
        }

        // sgn of the j-th component of C' F(tau)' s
        private double SignAt(int k, double tau, double[] s, int j)
        {
            // For tau after t_k the length t_k - tau is negative, so Forecast integrates backwards
            // from the stored F(t_k).
            double[] h = Algebra.MultiplyTransposed(Algebra.Multiply(Forecast(k, tau), param.C), s);
            return Algebra.Sign(h[j]);
        }
    }
}
