using System;

namespace Robust
{
    // parameters of an extremal law: mu bounds the control u, nu the disturbance v,
    // M weighs the miss at T; with IsRobust the opponent's worst effect is counted
    public class ExtremalControlParam : ModelParam
    {
        public readonly int DiscrType;
        public readonly int ControlFunc;
        public readonly double[] Mu;
        public readonly double[] Nu;
        public readonly double[] M;
        public readonly double InitialStep;
        public readonly bool IsRobust;

        public ExtremalControlParam(double[,] A, double[,] B, double[,] C, int discrType, int controlFunc,
            double[] mu, double[] nu, double[] M, double startTime, double calcTime, double timeDelta,
            double initialStep, bool robust)
            : base(A, B, C, startTime, calcTime, timeDelta)
        {
            this.DiscrType = discrType;
            this.ControlFunc = controlFunc;
            this.Mu = mu;
            this.Nu = nu;
            this.M = M;
            this.InitialStep = initialStep;
            this.IsRobust = robust;
        }
    }

    // extremal aiming in the forecast coordinates w = F(t) x
    public abstract class ExtremalControl : IControl
    {
        protected ExtremalControlParam param;
        // F(t_k), k = 0..N
        protected double[][,] forecast;

        protected ExtremalControl(ExtremalControlParam param)
        {
            Param = param;
        }

        public ExtremalControlParam Param
        {
            get { return param; }
            set
            {
                // 0: Runge-Kutta; 1: direct
                if (value.DiscrType != 0 || value.ControlFunc != 1)
                    throw new NotSupportedException("Integration method " + value.DiscrType +
                        " with control function " + value.ControlFunc + " is not supported");
                param = value;
                forecast = value.Forecasts(value.InitialStep);
            }
        }

        public abstract double[] GetControl(double t, double[] x);

        // forecast F(tau) for tau near t_k
        protected double[,] Forecast(int k, double tau)
        {
            return Algebra.Forecast(param.A, forecast[k], param.Time(k) - tau, param.InitialStep);
        }

        // aiming vector s = M o w at step k; with IsRobust, w first takes
        // sign * the opponent's (matrix G, level) worst effect over the rest of the interval
        protected double[] Aim(int k, double[] x, double[,] G, double[] level, double sign)
        {
            double[] w = Algebra.Multiply(forecast[k], x);
            double[] s = Weigh(w);
            if (param.IsRobust)
            {
                for (int m = k; m < param.Steps; m++)
                {
                    double[,] FG = Algebra.Multiply(forecast[m], G);
                    double[] e = Algebra.Multiply(FG, Extremal(FG, level, s));
                    for (int i = 0; i < w.Length; i++)
                        w[i] += sign * param.TimeDelta * e[i];
                }
                s = Weigh(w);
            }
            return s;
        }

        // level o sgn((F G)' s)
        protected static double[] Extremal(double[,] FG, double[] level, double[] s)
        {
            double[] res = Algebra.MultiplyTransposed(FG, s);
            for (int j = 0; j < res.Length; j++)
                res[j] = level[j] * Algebra.Sign(res[j]);
            return res;
        }

        private double[] Weigh(double[] w)
        {
            double[] res = new double[w.Length];
            for (int i = 0; i < w.Length; i++)
                res[i] = param.M[i] * w[i];
            return res;
        }
    }
}
