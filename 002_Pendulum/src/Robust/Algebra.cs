/*
 * Provides the dense linear algebra and the classic fourth-order Runge-Kutta integration for
 * linear systems with constant forcing. Step evaluates Slope at four trial points and blends the
 * results. Forecast carries a whole matrix through P' = A P by applying Step to each column with
 * zero forcing, in as many equal substeps as maxStep requires. No state is kept, so any call can
 * be made in any order.
 */
using System;

namespace Robust
{
    // vectors, matrices and the classic 4th-order Runge-Kutta method
    public class Algebra
    {
        /// <summary>
        /// The private constructor leaves the static members as the only way to use the class.
        /// </summary>
        private Algebra()
        {
        }

        // sgn(z): +1 for z >= 0, -1 for z < 0
        public static double Sign(double z)
        {
            // Zero maps to +1, so Sign never returns 0, and an extremal law built on it always
            // takes a full bound.
            return z >= 0 ? 1 : -1;
        }

        public static double[] Multiply(double[,] m, double[] x)
        {
            // The result has one entry per row of m; only the first x.Length columns are read.
            double[] res = new double[m.GetLength(0)];
            for (int i = 0; i < res.Length; i++)
                for (int j = 0; j < x.Length; j++)
                    res[i] += m[i, j] * x[j];
            return res;
        }

        public static double[,] Multiply(double[,] m1, double[,] m2)
        {
            // The inner sum runs over the rows of m2, which must not exceed the column count of
            // m1.
            double[,] res = new double[m1.GetLength(0), m2.GetLength(1)];
            for (int i = 0; i < res.GetLength(0); i++)
                for (int j = 0; j < res.GetLength(1); j++)
                    for (int l = 0; l < m2.GetLength(0); l++)
                        res[i, j] += m1[i, l] * m2[l, j];
            return res;
        }

        // m' s
        public static double[] MultiplyTransposed(double[,] m, double[] s)
        {
            // The sum over i of m[i, j] s[i] is taken in place, with no transposed copy of m
            // built.
            double[] res = new double[m.GetLength(1)];
            for (int j = 0; j < res.Length; j++)
                for (int i = 0; i < s.Length; i++)
                    res[j] += m[i, j] * s[i];
            return res;
        }

        // one Runge-Kutta step of length h for x' = A x + f, f constant
        public static double[] Step(double[,] A, double[] x, double[] f, double h)
        {
            // Because f is constant, Slope needs no time argument: k1 is taken at x, k2 and k3 at
            // half-step points, and k4 at the full step.
            double[] k1 = Slope(A, x, f, x, 0);
            double[] k2 = Slope(A, x, f, k1, h / 2);
            double[] k3 = Slope(A, x, f, k2, h / 2);
            double[] k4 = Slope(A, x, f, k3, h);
            double[] res = new double[x.Length];
            for (int i = 0; i < x.Length; i++)
                res[i] = x[i] + h / 6 * (k1[i] + 2 * k2[i] + 2 * k3[i] + k4[i]);
            return res;
        }

        // A (x + scale k) + f
        private static double[] Slope(double[,] A, double[] x, double[] f, double[] k, double scale)
        {
            double[] y = new double[x.Length];
            for (int i = 0; i < x.Length; i++)
                y[i] = x[i] + scale * k[i];
            double[] res = Multiply(A, y);
            for (int i = 0; i < res.Length; i++)
                res[i] += f[i];
            return res;
        }

        // P(s + length) from P(s) for P' = A P, in substeps no longer than maxStep
        public static double[,] Forecast(double[,] A, double[,] P, double length, double maxStep)
        {
            int n = P.GetLength(0);
            // For example, length 0.25 and maxStep 0.1 give Ceiling(2.5) = 3 substeps of about
            // 0.0833. Zero length still gives one substep, and a negative length integrates
            // backwards, because only the count uses Abs.
            int steps = Math.Max(1, (int)Math.Ceiling(Math.Abs(length) / maxStep));
            double[,] res = new double[n, n];
            for (int j = 0; j < n; j++)
            {
                // Under P' = A P each column evolves on its own, so propagating the columns one by
                // one yields the matrix.
                double[] column = new double[n];
                for (int i = 0; i < n; i++)
                    column[i] = P[i, j];
                for (int s = 0; s < steps; s++)
                    column = Step(A, column, new double[n], length / steps);
                for (int i = 0; i < n; i++)
                    res[i, j] = column[i];
            }
            return res;
        }
    }
}
