/*
 * Angle adjuster UI positioned only along x.
 */
namespace XPool.Table.UI
{
    public interface IAngleAdjuster
    {
        void SetXPosition(float x);
    }
}
