/*
 * Plain generic holder grouping a core object, a wrapper and a service host wrapper, with no
 * behavior of its own.
 */
using BELROREN.WCF.Communication;

namespace BELROREN.Crawler.Library {
    public class WcfItem<T, TU, TV> {
        public T Core { get; set; }
        public TU Wrapper { get; set; }
        public ServiceHostWrapper<TV> Service { get; set; }
    }
}
