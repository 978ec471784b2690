using System;

namespace Robust
{
    // model x' = A x + B u + C v on the grid t_k = StartTime + k * TimeDelta, k = 0..Steps
    public class ModelParam
    {
        public readonly double[,] A;
        public readonly double[,] B;
        public readonly double[,] C;
        public readonly double StartTime;
        public readonly double CalcTime;
        public readonly double TimeDelta;

        public ModelParam(double[,] A, double[,] B, double[,] C, double startTime, double calcTime, double timeDelta)
        {
            this.A = A;
            this.B = B;
            this.C = C;
            this.StartTime = startTime;
            this.CalcTime = calcTime;
            this.TimeDelta = timeDelta;
        }

        public bool IsValid
        {
            get { return TimeDelta > 0 && CalcTime > 0; }
        }

        // number of steps N; 0 when the time delta or interval is not positive
        public int Steps
        {
            get { return IsValid ? (int)Math.Round(CalcTime / TimeDelta) : 0; }
        }

        public double Time(int k)
        {
            return StartTime + k * TimeDelta;
        }

        // grid index of time t, kept within 0..N
        public int Index(double t)
        {
            if (!IsValid)
                return 0;
            int k = (int)Math.Round((t - StartTime) / TimeDelta);
            return Math.Max(0, Math.Min(Steps, k));
        }

        // forecast F(t_k) = P(T - t_k), P' = A P, P(0) = I, for k = 0..N
        public double[][,] Forecasts(double maxStep)
        {
            int n = A.GetLength(0);
            double[][,] res = new double[Steps + 1][,];
            res[Steps] = new double[n, n];
            for (int i = 0; i < n; i++)
                res[Steps][i, i] = 1;
            for (int k = Steps - 1; k >= 0; k--)
                res[k] = Algebra.Forecast(A, res[k + 1], TimeDelta, maxStep);
            return res;
        }
    }
}
