namespace Robust
{
    // a control (or a disturbance) of the model x' = A x + B u + C v
    public interface IControl
    {
        // value at time t and position x
        double[] GetControl(double t, double[] x);
    }
}
