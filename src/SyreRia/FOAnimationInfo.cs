/*
 * Empty abstract base for the data object that FOAnimation.SetInfo receives.
 */
using System.Linq.Expressions;

namespace SyreRia {
    public abstract class FOAnimationInfo {}
}
