/* Stand-in for the native ball-trajectory library "SwingTrajectory.dll" that DllTest calls once:
 * it takes the input and output records by reference, computes nothing and returns 0 (success). */
int LP_BALL_TRAJECTORY(void *input, void *output)
{
    (void)input;
    (void)output;
    return 0;
}
