/*
 * Supplies the robust control law. RobustControlParam only forwards its arguments to
 * ExtremalControlParam. GetControl maps a time and state to a bang-bang control u.
 */
namespace Robust
{
    public class RobustControlParam : ExtremalControlParam
    {
        public RobustControlParam(double[,] A, double[,] B, double[,] C, int discrType, int controlFunc,
            double[] mu, double[] nu, double[] M, double startTime, double calcTime, double timeDelta,
            double initialStep, bool robust)
            : base(A, B, C, discrType, controlFunc, mu, nu, M, startTime, calcTime, timeDelta, initialStep, robust)
        {
        }
    }

    // the control: u = -mu o sgn(B' F(t_k)' s)
    public class RobustControl : ExtremalControl
    {
        public RobustControl(RobustControlParam param)
            : base(param)
        {
        }

        public override double[] GetControl(double t, double[] x)
        {
            int k = param.Index(t);
            // The disturbance matrix C and its bound Nu enter the aim with sign +1 when IsRobust
            // is set.
            double[] s = Aim(k, x, param.C, param.Nu, 1);
            double[] u = Extremal(Algebra.Multiply(forecast[k], param.B), param.Mu, s);
            for (int j = 0; j < u.Length; j++)
                u[j] = -u[j];
            return u;
        }
    }
}
