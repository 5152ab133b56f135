/*
 * Gives IGalrorelService empty virtual Initialize and Clear methods for subclasses to override.
 */
namespace SyreRia {

    public class AbstractGalrorelService : IGalrorelService {

        #region IGalrorelService

        public virtual void Initialize() {
        }

        public virtual void Clear() {
        }

        #endregion IGalrorelService

    }

}
