using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;


namespace VelnoRio.Lib2.Controls
{
  [ToolboxBitmap(typeof(ExtendedTabContainer), "ExtendedTabContainer.bmp"),
  ToolboxItem(true)]
  public class ExtendedTabContainer : TabControl
  {
    /// <summary>
    /// The TabPage instance that is being dragged.
    /// </summary>
    private TabPage sourceTabPage;

    /// <summary>
    /// The cursor to use when dragging a TabPage instance.
    /// </summary>
    Cursor moveCursor;


    public ExtendedTabContainer()
    {

      moveCursor = new Cursor(this.GetType(), "ExtendedTabContainerMoveCursor.cur");

    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
      if (e.Button == MouseButtons.Left && this.SelectedTab != null)
      {
        // A drag only starts when the selected tab has a visible header rectangle.
        if (!this.GetTabRect(this.SelectedIndex).IsEmpty)
        {
          // Determine whether user clicked TabPage instance.
          sourceTabPage = this.SelectedTab;
        }
      }

      base.OnMouseDown(e);
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
      if (e.Button == MouseButtons.Left && sourceTabPage != null)
      { 
        {
          // Determine which TabPage instance has a tab Rectangle
          // that contains the mouse pointer's current location.
          TabPage targetTabPage = GetTabPageFromXY(e.X, e.Y);
          if (targetTabPage != null)
          {
            Rectangle test = this.GetTabRect(this.TabPages.IndexOf(targetTabPage));
            // The cursor only shows whether a drop would move the tab; the move itself happens on
            // mouse-up.
            if (this.TabPages.IndexOf(targetTabPage) < this.TabPages.IndexOf(sourceTabPage))
            {
              this.Cursor = moveCursor;
            }
            else if (this.TabPages.IndexOf(targetTabPage) > this.TabPages.IndexOf(sourceTabPage))
            {
              this.Cursor = moveCursor;
            
            }
            else
            {
              this.Cursor = Cursors.Default;
            }
          }
          // The mouse pointer is not over a valid TabPage instance.
          else
          {
            this.Cursor = Cursors.No;
          }
        }
      }
      else
      {
        this.Cursor = Cursors.Default;
      }
      
      base.OnMouseMove(e);
    }
  

    protected override void OnMouseUp(MouseEventArgs e)
    {
      if (e.Button == MouseButtons.Left)
      {
        if (sourceTabPage != null)
        {
          // Determine which TabPage instance has a tab Rectangle
          // that contains the mouse pointer's current location.
          TabPage targetTabPage = GetTabPageFromXY(e.X, e.Y);
          if (targetTabPage != null)
          {
            if (!targetTabPage.Equals(sourceTabPage))
            {
              Rectangle test = this.GetTabRect(this.TabPages.IndexOf(targetTabPage));
              if (this.TabPages.IndexOf(targetTabPage) < this.TabPages.IndexOf(sourceTabPage))
              {
                this.TabPages.Remove(sourceTabPage);
                // The target's index is read again after the removal, so the source lands just
                // before it. For A B C D with D dropped on B: A B C, then B is at 1 and D goes in
                // at 1, giving A D B C.
                this.TabPages.Insert(this.TabPages.IndexOf(targetTabPage), sourceTabPage);
                this.SelectedTab = sourceTabPage;
              }
              else if (this.TabPages.IndexOf(targetTabPage) > this.TabPages.IndexOf(sourceTabPage))
              {
                // Removing the source first shifts the target down by one, so +1 puts the source
                // just after the target. For A B C D with B dropped on D: A C D, then D is at 2
                // and B goes in at 3, giving A C D B.
                this.TabPages.Remove(sourceTabPage); this.TabPages.Insert(this.TabPages.IndexOf(targetTabPage) + 1, sourceTabPage); ;
                this.SelectedTab = sourceTabPage;
              }
            }
          }
        }
      }
  
      // Cleared on every mouse-up, whatever the button, so a drag never carries over to the next
      // press.
      this.sourceTabPage = null;
      this.Cursor = Cursors.Default;
      base.OnMouseUp(e);
    }

    /// <summary>
    /// Returns the TabPage instance whose tab Rectangle contains the given
    /// x and y coordinates.
    /// </summary>
    /// <param name="x">The x-coordinate of the TabPage to return.</param>
    /// <param name="y">The y-coordinate of the TabPage to return.</param>
    /// <returns>A TabPage instance.</returns>
    private TabPage GetTabPageFromXY(int x, int y)
    {
      // Returns the first tab whose header contains the point, or null when the point is outside
      // every header.
      for (int i = 0; i < this.TabPages.Count; i++)
      {
        if (this.GetTabRect(i).Contains(x, y))
        {
          return this.TabPages[i];
        }
      }
      // The pointer's location does not currently reside within
      // any TabPage's tab area.
      return null;
    }

    /// <summary>
    /// Orders the pages by SortIndex, ascending when asc is true and by reversing that order
    /// otherwise. Every page must be an ExtendedTabPage, or the cast in the foreach throws
    /// InvalidCastException.
    /// </summary>
    public void Sort(bool asc)
    {
      List<ExtendedTabPage> lpages = new List<ExtendedTabPage>();
      foreach (ExtendedTabPage ep in this.TabPages)
        lpages.Add(ep);

      // List.Sort is not stable, so pages with equal SortIndex may come out in any order among
      // themselves.
      lpages.Sort();

      // Layout is suspended while the pages are cleared and added again, so it is recalculated
      // once at ResumeLayout.
      this.SuspendLayout();
      this.TabPages.Clear();

      if (asc)
      { 
        this.TabPages.AddRange(lpages.ToArray());
      }
      else
      {
        for (int i = lpages.Count - 1; i >= 0; i--)
          this.TabPages.Add((TabPage)(lpages[i]));
      }
      this.ResumeLayout();

    }
   
  }
  public class ExtendedTabPage : TabPage , IComparable
  {
    private int sortIndex;

    public ExtendedTabPage()
    {

      
    }
    public ExtendedTabPage(string text)
      : base(text)
    {

    }
    public ExtendedTabPage(string text, int sortIndex)
      : base(text)
    {
      this.sortIndex = sortIndex;

    }

    public int SortIndex
    {
      get { return this.sortIndex; }
      set { this.sortIndex = value; }
    }
    #region IComparable Members

    /// <summary>
    /// Null or any object that is not an ExtendedTabPage compares as smaller, so this page sorts
    /// after it.
    /// </summary>
    public int CompareTo(object obj)
    {
      ExtendedTabPage other = obj as ExtendedTabPage;
      if (other == null)
        return 1;

      return this.SortIndex.CompareTo(other.SortIndex);

    }

    #endregion
    
  }
}
