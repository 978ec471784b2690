/*
 * Produces a disturbance that depends only on time. SinusControlParam holds an amplitude and a
 * period per component, and GetControl evaluates each sine at t, ignoring x.
 */
using System;

namespace Robust
{
    public class SinusControlParam
    {
        public readonly double[] Level;
        // wave length: the period
        public readonly double[] Wave;

        public SinusControlParam(double[] level, double[] wave)
        {
            this.Level = level;
            this.Wave = wave;
        }
    }

    // the sinusoid disturbance: v_j(t) = level_j * sin(2 pi t / wave_j)
    public class SinusControl : IControl
    {
        private SinusControlParam param;

        public SinusControl(SinusControlParam param)
        {
            this.param = param;
        }

        public SinusControlParam Param
        {
            get { return param; }
            set { this.param = value; }
        }

        public double[] GetControl(double t, double[] x)
        {
            // The output length comes from Level, so Wave needs at least as many entries. For
            // example, level 2, wave 4 and t = 1 give 2 sin(pi/2) = 2.
            double[] res = new double[param.Level.Length];
            for (int j = 0; j < res.Length; j++)
                res[j] = param.Level[j] * Math.Sin(2 * Math.PI * t / param.Wave[j]);
            return res;
        }
    }
}
