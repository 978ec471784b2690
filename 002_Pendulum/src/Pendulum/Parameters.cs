/*
 * Holds the settings for one pendulum run as mutable values: the starting state, the time span and
 * step, and the kind and strength of the disturbance. The constructor gives every field a default,
 * and each property reads or writes one field with no checks.
 */
namespace Pendulum
{
    public enum Disturbance { Sinusoid, Extremal }
    
    public class Parameters
    {
        private double x1;
        private double x2;
        private double interval;
        private double delta;
        /// <summary>
        /// All three sin_ and ext_ fields are stored whatever kind is chosen, and setting
        /// Disturbance clears none of them.
        /// </summary>
        private Disturbance disturbance;

        private double sin_level;
        private double sin_wave;
        private double ext_level;

        public Parameters()
        {
            this.x1 = 0;
            this.x2 = 0;
            this.interval = 10;
            // With these defaults, the span divided by the step is 10 / 0.05 = 200.
            this.delta = 0.05;

            this.disturbance = Disturbance.Sinusoid;

            this.sin_level = 1;
            this.sin_wave = 10;

            this.ext_level = 1;
        }

        public double StartX1
        {
            get { return x1; }
            set { this.x1 = value; }
        }

        public double StartX2
        {
            get { return x2; }
            set { this.x2 = value; }
        }

        public double TimeInterval
        {
            get { return interval; }
            set { this.interval = value; }
        }

        public double TimeDelta
        {
            get { return delta; }
            set { this.delta = value; }
        }

        /// <summary>
        /// The property has the same name as the enum type, yet Disturbance.Sinusoid in the
        /// constructor still resolves to the enum member.
        /// </summary>
        public Disturbance Disturbance
        {
            get { return disturbance; }
            set { this.disturbance = value; }
        }

        public double Sin_Level
        {
            get { return sin_level; }
            set { this.sin_level = value; }
        }

        public double Sin_Wave
        {
            get { return sin_wave; }
            set { this.sin_wave = value; }
        }

        public double Ext_Level
        {
            get { return ext_level; }
            set { this.ext_level = value; }
        }
    }
}
