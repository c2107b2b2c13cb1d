
/*
 * Wraps an HtmlPathItem with a link to a parent wrapper, forming a chain toward the root, along
 * with a weight.
 */
namespace BELROREN.Crawler.Library {
    public class WeightedHtmlPathItem {
        private WeightedHtmlPathItem _parent;
        private HtmlPathItem _item;
        private double _rating;

        public WeightedHtmlPathItem(WeightedHtmlPathItem parent, HtmlPathItem item) {
            Parent = parent;
            Item = item;
        }

        public WeightedHtmlPathItem Parent {
            get { return _parent; }
            set { _parent = value; }
        }

        public HtmlPathItem Item {
            get { return _item; }
            set { _item = value; }
        }

        /// <summary>
        /// Backed by _rating, which stays 0 until set; nothing here computes it.
        /// </summary>
        public double Weight {
            get { return _rating; }
            set { _rating = value; }
        }
    }
}
