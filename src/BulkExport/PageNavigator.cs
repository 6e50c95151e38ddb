/*
 * Draws a row of labels for paging through results and turns clicks on its page links into
 * PageFlipped events. Its state is pages, currentPage and firstLink, where firstLink starts a
 * window of at most PageLinks numbered links. The setters, GotoFirstPage, SetStartPage and Flip
 * change that state and then call Rebuild, which throws away every child label and lays out new
 * ones. Only Flip, reached from a clicked link, raises the event.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace MArcImportExport.BulkExport
{
    public class PageNavigationArgs : EventArgs
    {
        public PageNavigationArgs(int currentPage)
        {
            CurrentPage = currentPage;
        }

        /// <summary>
        /// The page picked, from 1.
        /// </summary>
        public int CurrentPage { get; private set; }
    }

    /// <summary>
    /// A row of page links: the page text, "&lt;", up to ten page numbers around the current page
    /// and "&gt;". Picking a page raises PageFlipped.
    /// </summary>
    public class PageNavigator : UserControl
    {
        public enum JustificationEnum
        {
            Left,
            Center,
            Right
        }

        public delegate void PageFlippedEventHandler(object sender, PageNavigationArgs e);

        public event PageFlippedEventHandler PageFlipped;

        private const int PageLinks = 10;
        private JustificationEnum justification;
        private int pages = 1;
        private int currentPage = 1;
        /// <summary>
        /// Pages and Flip keep it at or below currentPage; SetStartPage moves it to 1 without
        /// touching currentPage, so the current page can then lie outside the window.
        /// </summary>
        private int firstLink = 1;
        private string pageText = "Page";

        public PageNavigator()
        {
            Size = new Size(300, 20);
            Rebuild();
        }

        public JustificationEnum Justification
        {
            get { return justification; }
            set { justification = value; Rebuild(); }
        }

        public int Pages
        {
            get { return pages; }
            set
            {
                // Clamps in turn: with 20 pages, current page 15 and window at 10, setting 8 gives
                // 8 pages, current page 8 and a window starting at 8, so only link 8 shows. Zero
                // or negative values become one page.
                pages = Math.Max(1, value);
                currentPage = Math.Min(currentPage, pages);
                firstLink = Math.Min(firstLink, currentPage);
                Rebuild();
            }
        }

        public string PageText
        {
            get { return pageText; }
            set { pageText = value; Rebuild(); }
        }

        /// <summary>
        /// Shows page 1 as the current page, without raising PageFlipped.
        /// </summary>
        public void GotoFirstPage()
        {
            currentPage = 1;
            firstLink = 1;
            Rebuild();
        }

        /// <summary>
        /// Starts the window of page links at page 1 again.
        /// </summary>
        public void SetStartPage()
        {
            firstLink = 1;
            Rebuild();
        }

        private void Flip(int page)
        {
            currentPage = page;
            if (page < firstLink)
            {
                firstLink = page;
            }
            else if (page >= firstLink + PageLinks)
            {
                // A page past the window becomes its last link: with the window at 1 to 10,
                // picking 11 gives 11 - 10 + 1 = 2, so pages 2 to 11 show.
                firstLink = page - PageLinks + 1;
            }
            Rebuild();
            PageFlippedEventHandler handler = PageFlipped;
            if (handler != null)
            {
                handler(this, new PageNavigationArgs(page));
            }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            Rebuild();
        }

        private void Rebuild()
        {
            List<Label> items = new List<Label>();
            items.Add(new Label { Text = pageText });
            if (currentPage > 1)
            {
                items.Add(PageLink("<", currentPage - 1));
            }
            for (int page = firstLink; page <= pages && page < firstLink + PageLinks; page++)
            {
                // The current page is a plain bold label, not a link, so it can't be picked again.
                items.Add(page == currentPage ? new Label { Text = page.ToString(), Font = new Font(Font, FontStyle.Bold) } : PageLink(page.ToString(), page));
            }
            if (currentPage < pages)
            {
                items.Add(PageLink(">", currentPage + 1));
            }

            int width = 0;
            foreach (Label item in items)
            {
                item.AutoSize = true;
                width += TextRenderer.MeasureText(item.Text, item.Font).Width + 4;
            }
            // Center and Right give a negative start when the row is wider than the control; the
            // Math.Max below then places those items at x = 0, where they overlap instead of going
            // past the left edge.
            int x = justification == JustificationEnum.Left ? 0 : justification == JustificationEnum.Center ? (Width - width) / 2 : Width - width;
            SuspendLayout();
            while (Controls.Count > 0)
            {
                // Disposing a child also removes it from Controls, so this loop ends once every
                // old label is gone.
                Controls[0].Dispose();
            }
            foreach (Label item in items)
            {
                item.Location = new Point(Math.Max(0, x), 2);
                x += TextRenderer.MeasureText(item.Text, item.Font).Width + 4;
                Controls.Add(item);
            }
            ResumeLayout();
        }

        private LinkLabel PageLink(string text, int page)
        {
            LinkLabel link = new LinkLabel();
            link.Text = text;
            // The lambda captures this call's page argument, so each link flips to its own page.
            link.LinkClicked += (sender, e) => Flip(page);
            return link;
        }
    }
}
