/*
 * Adds no members; all behaviour is inherited from CylinderTargetAbstractBehaviour.
 */
namespace Vuforia
{
    public class CylinderTargetBehaviour : CylinderTargetAbstractBehaviour
    {
    }
}
