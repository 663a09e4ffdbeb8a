/*
 * Fills seven caption strings for the folder view by looking up numeric resource keys, choosing
 * the key set from the integer field folderLanguage. LoadCaptions returns its results through ref
 * parameters, so the caller owns the variables and any default text, and any parameter a branch
 * leaves unassigned keeps what the caller put in.
 */
using System.Windows.Forms;

namespace MSGDuplicatesRemover
{
  public partial class MainWindow : Form
  {
    /// <summary>
    /// Values of folderLanguage outside 1 to 8 match no branch, so every argument comes back
    /// unchanged and callers wanting fallback text must set it before the call. As ref arguments,
    /// all seven must be definitely assigned variables.
    /// </summary>
    private void LoadCaptions(ref string title, ref string description, ref string date, ref string heading, ref string section, ref string version, ref string note)
    {
       // At most one branch runs, because each compares the same field against a different
       // constant.
       if(folderLanguage == 1)
       {
          title = Resources.ResourceStrings.GetString(27087);
          description = Resources.ResourceStrings.GetString(27122);
          date = Resources.ResourceStrings.GetString(27143);
          heading = Resources.ResourceStrings.GetString(27166);
          // Only this branch writes section, so for languages 2 to 8 the section argument keeps
          // the caller's value.
          section = Resources.ResourceStrings.GetString(27185);
          version = Resources.ResourceStrings.GetString(27216);
          note = Resources.ResourceStrings.GetString(27229);
       }
       else if(folderLanguage == 2)
       {
          title = Resources.ResourceStrings.GetString(27260);
          description = Resources.ResourceStrings.GetString(27297);
          date = Resources.ResourceStrings.GetString(27334);
          heading = Resources.ResourceStrings.GetString(27361);
          version = Resources.ResourceStrings.GetString(27382);
          note = Resources.ResourceStrings.GetString(12792);
       }
       else if(folderLanguage == 3)
       {
          title = Resources.ResourceStrings.GetString(27403);
          description = Resources.ResourceStrings.GetString(27438);
          date = Resources.ResourceStrings.GetString(27461);
          heading = Resources.ResourceStrings.GetString(27484);
          // Key 27501 also supplies version for languages 5 and 6, so editing that resource entry
          // changes all three.
          version = Resources.ResourceStrings.GetString(27501);
          note = Resources.ResourceStrings.GetString(27518);
       }
       else if(folderLanguage == 4)
       {
          title = Resources.ResourceStrings.GetString(27535);
          description = Resources.ResourceStrings.GetString(27576);
          date = Resources.ResourceStrings.GetString(27613);
          heading = Resources.ResourceStrings.GetString(27648);
          // Key 27665 also supplies version for language 7.
          version = Resources.ResourceStrings.GetString(27665);
          note = Resources.ResourceStrings.GetString(27686);
       }
       else if(folderLanguage == 5)
       {
          title = Resources.ResourceStrings.GetString(27705);
          description = Resources.ResourceStrings.GetString(27728);
          date = Resources.ResourceStrings.GetString(27741);
          heading = Resources.ResourceStrings.GetString(27754);
          version = Resources.ResourceStrings.GetString(27501);
          // Key 27767 also supplies note for language 6.
          note = Resources.ResourceStrings.GetString(27767);
       }
       else if(folderLanguage == 6)
       {
          title = Resources.ResourceStrings.GetString(27786);
          description = Resources.ResourceStrings.GetString(27823);
          date = Resources.ResourceStrings.GetString(27838);
          heading = Resources.ResourceStrings.GetString(27851);
          version = Resources.ResourceStrings.GetString(27501);
          note = Resources.ResourceStrings.GetString(27767);
       }
       else if(folderLanguage == 7)
       {
          title = Resources.ResourceStrings.GetString(27862);
          description = Resources.ResourceStrings.GetString(27877);
          date = Resources.ResourceStrings.GetString(27908);
          heading = Resources.ResourceStrings.GetString(27939);
          version = Resources.ResourceStrings.GetString(27665);
          note = Resources.ResourceStrings.GetString(27950);
       }
       else if(folderLanguage == 8)
       {
          // Language 8 is the highest value handled, and a new language needs its own branch with
          // its own keys.
          title = Resources.ResourceStrings.GetString(27967);
          description = Resources.ResourceStrings.GetString(27986);
          date = Resources.ResourceStrings.GetString(28005);
          heading = Resources.ResourceStrings.GetString(28022);
          version = Resources.ResourceStrings.GetString(28043);
          note = Resources.ResourceStrings.GetString(28062);
       }
    }
  }
}
