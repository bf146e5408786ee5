/*
 * Holds a link's display text and URL, both set once by the constructor.
 */
namespace Calririx.GpxExplorer.Data
{
    public class Link
    {
        public Link(string text, string url)
        {
            this.Text = text;
            this.Url = url;
        }

        public string Url { get; private set; }

        public string Text { get; private set; }
    }
}
