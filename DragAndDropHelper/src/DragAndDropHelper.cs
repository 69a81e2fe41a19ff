/*
 * Builds drag cursors that show the dragged item's text, optionally after an image, and uses them
 * during a WinForms drag-and-drop. StartDragging records the dragged object's runtime type in the
 * shared static DataFormat, renders a bitmap through BuildCustumCursor, then passes the object to
 * the caller's DoDragDrop delegate. While the drag runs, the caller's handlers use IsDataValid to
 * set Effect by matching the data's format names against DataFormat, and DisplayCustomCursor to
 * pick the allow or no-allow cursor from that Effect. On drop, StopDragging and GetData fetch the
 * object under the same format name. All state is static, so StartDragging must run before
 * validation and retrieval, and only one drag's cursors and format are held at a time.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace DragAndDropHelper
{
	public static class WithImageCursor
	{
    #region S U P P O R T  F U N C T I O N S
    // The cursors built by the last drag start; Dispose destroys the icon handle a Cursor made
    // from a handle owns (user32's DestroyIcon is not there under Mono).
    private static Cursor csr_CustomAllow, csr_CustomNoAllow;

    /// <summary>
    /// Called only after the new pair exists, so an exception while building leaves the earlier
    /// cursors in place.
    /// </summary>
    private static void ReleaseCustomCursors()
    {
      if (csr_CustomAllow != null) csr_CustomAllow.Dispose();
      if (csr_CustomNoAllow != null) csr_CustomNoAllow.Dispose();
    }
    /// <summary>
    /// Width is truncated to whole pixels, e.g. 57.8 gives 57; a null font falls back to the same
    /// 8pt italic font BuildCustumCursor draws with, so the measured size matches the drawn text.
    /// </summary>
    static int GetStringWidth(string param_str_TextToDraw, Font param_fnt_FontForText)
    {
      SizeF  szf;
      Font fnt = new Font("Microsoft Sans Serif", 8, FontStyle.Italic);;

      if (param_fnt_FontForText != null)
      {
        szf = MeasureStringSize(param_str_TextToDraw, param_fnt_FontForText);
      }
      else
      {
        szf = MeasureStringSize(param_str_TextToDraw, fnt);
      }

      fnt.Dispose();

      return (int)szf.Width;
    }

    /// <summary>
    /// BuildCustumCursor uses this overload, so bitmap width follows the fixed drawing font.
    /// </summary>
    static int GetStringWidth(string param_str_TextToDraw)
    {
      SizeF szf;
      Font fnt = new Font("Microsoft Sans Serif", 8, FontStyle.Italic); ;

      szf = MeasureStringSize(param_str_TextToDraw, fnt);

      fnt.Dispose();

      return (int)szf.Width;
    }

    static int GetStringHeight(string param_str_TextToDraw, Font param_fnt_FontForText)
    {
      SizeF szf;
      Font fnt = new Font("Microsoft Sans Serif", 8, FontStyle.Italic); ;

      if (param_fnt_FontForText != null)
      {
        szf = MeasureStringSize(param_str_TextToDraw, param_fnt_FontForText);
      }
      else
      {
        szf = MeasureStringSize(param_str_TextToDraw, fnt);
      }

      fnt.Dispose();

      return (int)szf.Height;
    }

    static int GetStringHeight(string param_str_TextToDraw)
    {
      SizeF szf;
      Font fnt = new Font("Microsoft Sans Serif", 8, FontStyle.Italic); ;

      szf = MeasureStringSize(param_str_TextToDraw, fnt);

      fnt.Dispose();

      return (int)szf.Height;
    }
    
    /// <summary>
    /// MeasureString needs a Graphics, and a 1x1 bitmap supplies one without any control; both are
    /// disposed before the size is returned.
    /// </summary>
    static SizeF MeasureStringSize(string param_str_TextToDraw, Font param_fnt_FontForText) 
    { 
      Bitmap blankbmp    = new Bitmap(1, 1); 
      Graphics blankgrfx = Graphics.FromImage(blankbmp);
     
      SizeF szf = blankgrfx.MeasureString(param_str_TextToDraw, param_fnt_FontForText); 
 
      blankbmp.Dispose();
      blankgrfx.Dispose();
 
      return szf; 
    }

    // The dropping cursor feed back events 
    #region My cursor events
    
    // Retrieve the current control (form etc.) to change the cursor when dragging a valid control
    public static Cursor DisplayCustomCursor(GiveFeedbackEventArgs gfbevent)
    {
      // Will the drag drop be allowed when releasing the mouse?
      if (gfbevent.Effect != DragDropEffects.None)
      {
        // These fields hold the stock Hand and No cursors until a StartDragging call replaces them
        // with the built pair.
        Cursor.Current = csr_AllowDragAndDrop;
      }
      else
      {
        Cursor.Current = csr_DoNotAllowDragAndDrop;
      }

      // Without this, the default drag cursors would replace the one set on Cursor.Current.
      gfbevent.UseDefaultCursors = false;

      return Cursor.Current;
    }

    /// <summary>
    /// DragEventArgs has no UseDefaultCursors, so this overload only sets Cursor.Current; calling
    /// it after IsDataValid lets the cursor follow the Effect that call chose.
    /// </summary>
    public static Cursor DisplayCustomCursor(DragEventArgs e)
    {
      if (e.Effect != DragDropEffects.None)
      {
        Cursor.Current = csr_AllowDragAndDrop;
      }
      else
      {
        Cursor.Current = csr_DoNotAllowDragAndDrop;
      }

      return Cursor.Current;
    }
    #endregion

    // Cursor Creation
    static bool BuildCustumCursor(string param_str_Text, Image param_img_Image)
    {
      try
      {
        Bitmap cursorBitmap;
        // Text is drawn from x = s_imageWidth, so without an image it starts at the left edge; a
        // 16px icon with 60px of text gives a 79x30 bitmap and text from x = 19.
        short s_imageWidth = 0;

        if (param_img_Image != null)
        {
          s_imageWidth = (short)(param_img_Image.Width + 3);
          cursorBitmap = new Bitmap(s_imageWidth + GetStringWidth(param_str_Text), 30);
        }
        else
        {
          cursorBitmap = new Bitmap(GetStringWidth(param_str_Text), 30);
        }
        Graphics g = Graphics.FromImage(cursorBitmap);

        // Make the entire bitmap transparent
        g.Clear(Color.Magenta);

        // Create a brush and font for outputing the string to the image
        // Font, Bitmap, Graphic and Brush all need to be disposed after being used, otherwise they
        // allocate memory causing major memory leaks
        SolidBrush textBrush = new SolidBrush(Color.Blue);
        Font f = new Font("Microsoft Sans Serif", 8, FontStyle.Italic);
        // Text is centred vertically: a 13px-high string on the 30px bitmap is drawn at y = (30 -
        // 13) / 2 = 8.
        g.DrawString(param_str_Text, f, textBrush, s_imageWidth,
          (cursorBitmap.Height - GetStringHeight(param_str_Text)) / 2);
        textBrush.Dispose();
        f.Dispose();

        if (param_img_Image != null)
        {
          // Drawn after the text and centred the same way; an image taller than 30px gets a
          // negative y and is clipped.
          g.DrawImage(param_img_Image, 0,
            (cursorBitmap.Height - param_img_Image.Height) / 2);
        }
        
        // Make Magenta color transparent
        cursorBitmap.MakeTransparent(Color.Magenta);
        g.Dispose();

        // build cursors
        Bitmap bm = new Bitmap(cursorBitmap, cursorBitmap.Width, cursorBitmap.Height);
        Graphics formG = Graphics.FromImage(bm);

        // bm2 is copied before the hand is drawn onto bm, so each bitmap carries only its own
        // stock cursor overlay.
        Bitmap bm2 = new Bitmap(bm, bm.Width, bm.Height);
        Graphics form2G = Graphics.FromImage(bm2);

        // allow-drop cusor
        Cursors.Hand.Draw(formG, new Rectangle(bm.Width / 2, bm.Height / 2, 30, bm.Height));

        // no-allow-drop cursor
        Cursors.No.Draw(form2G, new Rectangle(bm2.Width / 2, 3, 30, bm2.Height));

        // GetHicon creates a native icon handle that the Cursor wraps; each drag start builds a
        // new pair, then releases the previous ones.
        Cursor csr_NewAllow = new Cursor(bm.GetHicon());
        Cursor csr_NewNoAllow = new Cursor(bm2.GetHicon());
        ReleaseCustomCursors();
        csr_CustomAllow = csr_NewAllow;
        csr_CustomNoAllow = csr_NewNoAllow;
        // The public fields read by DisplayCustomCursor now point at the new pair.
        csr_AllowDragAndDrop = csr_CustomAllow;
        csr_DoNotAllowDragAndDrop = csr_CustomNoAllow;

        // The Cursors keep their own icon handles, so the bitmaps and graphics can be released
        // here.
        formG.Dispose();
        form2G.Dispose();
        bm.Dispose();
        bm2.Dispose();
        cursorBitmap.Dispose();
      }
      catch (System.Exception exp)
      {
        // A failure is shown to the user in a message box instead of being thrown.
        System.Exception ExpBase = exp.GetBaseException();
        string strText = exp.Message + "\n" + exp.Source + "\n\n" + ExpBase.Message;
        MessageBox.Show(strText, "System Exception", MessageBoxButtons.OK);
      }

      return true;
    }

    /// <summary>
    /// Matches against DataFormat's full type name, e.g. "System.Windows.Forms.TreeNode" after
    /// dragging a TreeNode; before any StartDragging, DataFormat is null and the drop is refused.
    /// </summary>
    static public bool IsDataValid(System.Windows.Forms.DragEventArgs e)
    {
      string[] format_ary = e.Data.GetFormats();

      if (DataFormat == null)
      {
        e.Effect = DragDropEffects.None;
        return false;
      }

      for (short s = 0; s < format_ary.Length; s++)
      {
        if (format_ary[s] == DataFormat.ToString())
        {
          e.Effect = DragDropEffects.All;
          return true;
        }
      }

      e.Effect = DragDropEffects.None;   
      return false;
    }

    /// <summary>
    /// Uses the caller's format string and never reads DataFormat, so it works even when no
    /// StartDragging ran in this process.
    /// </summary>
    static public bool IsDataValid(System.Windows.Forms.DragEventArgs e, string param_str_DataDormat)
    {
      string[] format_ary = e.Data.GetFormats();

      for (short s = 0; s < format_ary.Length; s++) 
      {
        if (format_ary[s] == param_str_DataDormat)
        {
          e.Effect = DragDropEffects.All;
          return true;
        }
      }

      e.Effect = DragDropEffects.None;
      return false;
    }

   #endregion

  #region D A T A   H A N D L I N G
	// Customer Drag Drop delegate
	static Type DataFormat;
  /// <summary>
  /// Public, so callers may assign their own cursors, but the next StartDragging overwrites them.
  /// </summary>
  static public Cursor csr_AllowDragAndDrop = Cursors.Hand;
  static public Cursor csr_DoNotAllowDragAndDrop = Cursors.No;
 
  /// <summary>
  /// Has the same shape as Control.DoDragDrop, so a control's method can be passed directly.
  /// </summary>
  public delegate DragDropEffects dlg_DoDragDrop(object Data, DragDropEffects Effects);

  //Drag from caller
  static public void StartDragging(object param_DataIn, WithImageCursor.dlg_DoDragDrop param_DoDragDrop)
  {
    // Must be set before the drag begins, because IsDataValid and GetData read it; a null
    // param_DataIn throws here.
    DataFormat = param_DataIn.GetType();
 
    // Matching by full name means a subclass of TreeNode or Label falls to the default case and
    // shows ToString() instead of Text.
    switch (DataFormat.FullName)
    {
      case "System.Windows.Forms.TreeNode":
      {
        TreeNode TreeNodeIn = (TreeNode)param_DataIn;
        BuildCustumCursor(TreeNodeIn.Text, null);
      }
      break;

      case "System.Windows.Forms.Label":
      {  
        Label LabelIn = (Label)param_DataIn;
        BuildCustumCursor(LabelIn.Text, null);
      }
      break;
      
      default:
      {
        BuildCustumCursor(param_DataIn.ToString(), null);
      }
      break;
    }  
    // The drag begins only after the cursors are built, so feedback handlers already see the new
    // pair.
    param_DoDragDrop(param_DataIn, DragDropEffects.All);
  }

  //Drag from caller
  static public void StartDragging(object param_DataIn, Image param_img_Icon, WithImageCursor.dlg_DoDragDrop param_DoDragDrop)
  {
    DataFormat = param_DataIn.GetType();
 
    switch (DataFormat.FullName)
    {
      case "System.Windows.Forms.TreeNode":
      {
        TreeNode TreeNodeIn = (TreeNode)param_DataIn;
        // NUL characters are stripped before measuring and drawing here, which the overload
        // without an image does not do.
        BuildCustumCursor(TreeNodeIn.Text.Replace("\0", ""), param_img_Icon);
      }
      break;

      case "System.Windows.Forms.Label":
      {
        Label LabelIn = (Label)param_DataIn;
        BuildCustumCursor(LabelIn.Text.Replace("\0", ""), param_img_Icon);
      }
      break;
      
      default:
      {
        BuildCustumCursor(param_DataIn.ToString(), param_img_Icon);
      }
      break;
    }  
    param_DoDragDrop(param_DataIn, DragDropEffects.All);
  }

  //Drag to caller
  static public bool StopDragging(System.Windows.Forms.DragEventArgs e, out object out_Data)
  {
    // Do anything here we like,
    // e.x. Get the component dropped info
    return GetData(e, out out_Data);
  }

  /// <summary>
  /// out_Data is null whenever false is returned; IsDataValid also sets e.Effect as a side effect.
  /// </summary>
  static public bool GetData(System.Windows.Forms.DragEventArgs e, out object out_Data)
  {
    out_Data = null;

    if (IsDataValid(e))
    {
      if (e.Data.GetDataPresent(DataFormat.ToString()))
      {
        out_Data = e.Data.GetData(DataFormat.ToString());
        return true;
      }
    }
    return false;
    }
  #endregion
	}
}
