/*
 * Exposes fixed matrices and vectors as properties with no shared state. Each getter allocates a
 * new zero-filled array, sets a few entries to 1 or -1 and returns it, so every read yields an
 * independent copy and changes to it never reach later reads.
 */
namespace Pendulum
{
    public class Pendulum
    {
        public double[,] A
        {
            get
            {
                // Entries left unset stay 0, so the result has the rows (0, 1) and (-1, 0).
                double[,] temp = new double[2, 2];

                temp[0, 1] = 1;
                temp[1, 0] = -1;

                return temp;
            }
        }

        public double[,] B
        {
            get
            {
                double[,] temp = new double[2, 1];

                temp[1, 0] = 1;

                return temp;
            }
        }

        public double[,] C
        {
            get
            {
                // It has the same 2 by 1 shape as B, but the 1 is in the first row rather than the
                // second.
                double[,] temp = new double[2, 1];

                temp[0, 0] = 1;

                return temp;
            }
        }

        public double[] Mu
        {
            get
            {
                double[] res = new double[1];

                res[0] = 1;

                return res;
            }
        }

        public double[] ExpNu
        {
            get
            {
                double[] res = new double[1];

                res[0] = 1;

                return res;
            }
        }

        public double[] M
        {
            get
            {
                double[] res = new double[2];

                res[0] = 1;
                res[1] = 1;

                return res;
            }
        }
    }
}
