/*
 * Translates the ending of a string between a per-language form and a shared canonical form, with
 * the language chosen by the folderLanguage field. Each language has nine resource-string pairs. A
 * first pass tests case-sensitively whether the string ends with one of the language's strings
 * and, on a hit, replaces the whole string with the paired canonical string. A second pass
 * lowercases the string and maps a canonical ending back to the language's string, which becomes
 * the return value. The caller gets both outputs from one call: the canonical form through the ref
 * parameter and the localized form as the result.
 */
namespace MSGDuplicatesRemover
{
 using System;
 using System.Data;
 using System.Text;
 using System.Windows.Forms;
 using Aspose.Email.Storage.Pst;
 using Microsoft.VisualBasic.FileIO;
 using MailBee.Mime;
 using MailBee.ImapMail;
 using System.Net.Mail;
 using Microsoft.Identity.Client;
 using Aspose.Email.Storage.Mbox;
 using System.Security.Cryptography.X509Certificates;
 using System.Security.Cryptography;

 public partial class MainWindow : Form
 {
  /// <summary>
  /// Returns the language-specific resource string for the canonical ending found in value. It
  /// returns string.Empty when folderLanguage is not 1 through 8 or when no ending matches. When
  /// folderLanguage is 1 to 8, value must not be null, because EndsWith is called on it directly
  /// and would throw NullReferenceException. After a first-pass hit the caller's variable holds
  /// only the canonical text, and any prefix before the matched ending is gone.
  /// </summary>
  private string NormalizeSuffix(ref string value)
  {
   // Starting with string.Empty means a folderLanguage value with no branch, or a string that
   // matches no arm, returns an empty string rather than null.
   string result = string.Empty;
   // All eight branches have the same shape and differ only in resource ids. Each has nine
   // case-sensitive EndsWith tests that may overwrite value, then nine tests on the lowercased
   // value that choose the result. A change to one branch usually has to be repeated in the other
   // seven.
   if (folderLanguage == 1)
   {
    // Rewrite pass. The first arm whose resource text ends value wins, and value becomes the whole
    // canonical string, not just a replaced ending. For example, if value ends with
    // GetString(27087), value becomes GetString(25896), and the second pass then looks for that
    // text. Arm order matters when one language string is itself an ending of another, because the
    // earlier arm takes the match. If no arm matches, value is left as it was, so input that
    // already ends in a canonical string still reaches the second pass.
    if (value.EndsWith(Resources.ResourceStrings.GetString(27087)))
     value = Resources.ResourceStrings.GetString(25896);
    else if (value.EndsWith(Resources.ResourceStrings.GetString(27122)))
     value = Resources.ResourceStrings.GetString(23534);
    else if (value.EndsWith(Resources.ResourceStrings.GetString(27143)))
     value = Resources.ResourceStrings.GetString(25923);
    else if (value.EndsWith(Resources.ResourceStrings.GetString(27166)))
     value = Resources.ResourceStrings.GetString(25936);
    else if (value.EndsWith(Resources.ResourceStrings.GetString(27185)))
     value = Resources.ResourceStrings.GetString(25949);
    else if (value.EndsWith(Resources.ResourceStrings.GetString(27229)))
     value = Resources.ResourceStrings.GetString(25987);
    else if (value.EndsWith(Resources.ResourceStrings.GetString(27216)))
     value = Resources.ResourceStrings.GetString(25970);
    else if (value.EndsWith(Resources.ResourceStrings.GetString(28087)))
     value = Resources.ResourceStrings.GetString(26015);
    else if (value.EndsWith(Resources.ResourceStrings.GetString(28098)))
     value = Resources.ResourceStrings.GetString(26004);

    // Lookup pass. Only value is lowercased, using the current culture; the resource text is
    // compared as returned, so a match needs that text to equal the lowercased ending. Each arm
    // maps a canonical id back to the id its first-pass partner tested, for example 25896 back to
    // 27087. So when the canonical text survives lowercasing, a first-pass hit returns the very
    // language string that was found. The fifth arm also accepts GetString(26026) as a second
    // canonical ending, and both give GetString(27185). With no match, result stays empty even if
    // value was rewritten above.
    if (value.ToLower().EndsWith(Resources.ResourceStrings.GetString(25896)))
     result = Resources.ResourceStrings.GetString(27087);
    else if (value.ToLower().EndsWith(Resources.ResourceStrings.GetString(23534)))
     result = Resources.ResourceStrings.GetString(27122);
    else if (value.ToLower().EndsWith(Resources.ResourceStrings.GetString(25923)))
     result = Resources.ResourceStrings.GetString(27143);
    else if (value.ToLower().EndsWith(Resources.ResourceStrings.GetString(25936)))
     result = Resources.ResourceStrings.GetString(27166);
    else if (value.ToLower().EndsWith(Resources.ResourceStrings.GetString(25949)) || value.ToLower().EndsWith(Resources.ResourceStrings.GetString(26026)))
     result = Resources.ResourceStrings.GetString(27185);
    else if (value.ToLower().EndsWith(Resources.ResourceStrings.GetString(25987)))
     result = Resources.ResourceStrings.GetString(27229);
    else if (value.ToLower().EndsWith(Resources.ResourceStrings.GetString(25970)))
     result = Resources.ResourceStrings.GetString(27216);
    else if (value.ToLower().EndsWith(Resources.ResourceStrings.GetString(26015)))
     result = Resources.ResourceStrings.GetString(28087);
    else if (value.ToLower().EndsWith(Resources.ResourceStrings.GetString(26004)))
     result = Resources.ResourceStrings.GetString(28098);
   }
   else if (folderLanguage == 2)
   {
    // Language 2 uses the same layout with its own ids. Its sixth arm tests id 12792 for the
    // canonical 25987, and the lookup below maps 25987 back to that same id, so the pair stays
    // symmetric.
    if (value.EndsWith(Resources.ResourceStrings.GetString(27260)))
     value = Resources.ResourceStrings.GetString(25896);
    else if (value.EndsWith(Resources.ResourceStrings.GetString(27297)))
     value = Resources.ResourceStrings.GetString(23534);
    else if (value.EndsWith(Resources.ResourceStrings.GetString(27334)))
     value = Resources.ResourceStrings.GetString(25923);
    else if (value.EndsWith(Resources.ResourceStrings.GetString(27361)))
     value = Resources.ResourceStrings.GetString(25936);
    else if (value.EndsWith(Resources.ResourceStrings.GetString(28115)))
     value = Resources.ResourceStrings.GetString(25949);
    else if (value.EndsWith(Resources.ResourceStrings.GetString(12792)))
     value = Resources.ResourceStrings.GetString(25987);
    else if (value.EndsWith(Resources.ResourceStrings.GetString(27382)))
     value = Resources.ResourceStrings.GetString(25970);
    else if (value.EndsWith(Resources.ResourceStrings.GetString(28148)))
     value = Resources.ResourceStrings.GetString(26015);
    else if (value.EndsWith(Resources.ResourceStrings.GetString(28161)))
     value = Resources.ResourceStrings.GetString(26004);

    // Second pass for language 2. Each canonical id returns the id its first-pass arm tested: for
    // example, 23534 gives GetString(27297), and either 25949 or 26026 gives GetString(28115).
    if (value.ToLower().EndsWith(Resources.ResourceStrings.GetString(25896)))
     result = Resources.ResourceStrings.GetString(27260);
    else if (value.ToLower().EndsWith(Resources.ResourceStrings.GetString(23534)))
     result = Resources.ResourceStrings.GetString(27297);
    else if (value.ToLower().EndsWith(Resources.ResourceStrings.GetString(25923)))
     result = Resources.ResourceStrings.GetString(27334);
    else if (value.ToLower().EndsWith(Resources.ResourceStrings.GetString(25936)))
     result = Resources.ResourceStrings.GetString(27361);
    else if (value.ToLower().EndsWith(Resources.ResourceStrings.GetString(25949)) || value.ToLower().EndsWith(Resources.ResourceStrings.GetString(26026)))
     result = Resources.ResourceStrings.GetString(28115);
    else if (value.ToLower().EndsWith(Resources.ResourceStrings.GetString(25987)))
     result = Resources.ResourceStrings.GetString(12792);
    else if (value.ToLower().EndsWith(Resources.ResourceStrings.GetString(25970)))
     result = Resources.ResourceStrings.GetString(27382);
    else if (value.ToLower().EndsWith(Resources.ResourceStrings.GetString(26015)))
     result = Resources.ResourceStrings.GetString(28148);
    else if (value.ToLower().EndsWith(Resources.ResourceStrings.GetString(26004)))
     result = Resources.ResourceStrings.GetString(28161);
   }
   else if (folderLanguage == 3)
   {
    // Language 3. Its seventh arm tests id 27501 for the canonical 25970, and languages 5 and 6
    // use the same id in the same role. Editing that resource therefore changes matching in all
    // three branches at once.
    if (value.EndsWith(Resources.ResourceStrings.GetString(28172)))
     value = Resources.ResourceStrings.GetString(25896);
    else if (value.EndsWith(Resources.ResourceStrings.GetString(27438)))
     value = Resources.ResourceStrings.GetString(23534);
    else if (value.EndsWith(Resources.ResourceStrings.GetString(27461)))
     value = Resources.ResourceStrings.GetString(25923);
    else if (value.EndsWith(Resources.ResourceStrings.GetString(27484)))
     value = Resources.ResourceStrings.GetString(25936);
    else if (value.EndsWith(Resources.ResourceStrings.GetString(28209)))
     value = Resources.ResourceStrings.GetString(25949);
    else if (value.EndsWith(Resources.ResourceStrings.GetString(27518)))
     value = Resources.ResourceStrings.GetString(25987);
    else if (value.EndsWith(Resources.ResourceStrings.GetString(27501)))
     value = Resources.ResourceStrings.GetString(25970);
    else if (value.EndsWith(Resources.ResourceStrings.GetString(28246)))
     value = Resources.ResourceStrings.GetString(26015);
    else if (value.EndsWith(Resources.ResourceStrings.GetString(28263)))
     value = Resources.ResourceStrings.GetString(26004);

    // Mirror of the language-3 rewrite. For example, 25896 returns GetString(28172), 25970 returns
    // the shared GetString(27501), and 25949 or 26026 returns GetString(28209).
    if (value.ToLower().EndsWith(Resources.ResourceStrings.GetString(25896)))
     result = Resources.ResourceStrings.GetString(28172);
    else if (value.ToLower().EndsWith(Resources.ResourceStrings.GetString(23534)))
     result = Resources.ResourceStrings.GetString(27438);
    else if (value.ToLower().EndsWith(Resources.ResourceStrings.GetString(25923)))
     result = Resources.ResourceStrings.GetString(27461);
    else if (value.ToLower().EndsWith(Resources.ResourceStrings.GetString(25936)))
     result = Resources.ResourceStrings.GetString(27484);
    else if (value.ToLower().EndsWith(Resources.ResourceStrings.GetString(25949)) || value.ToLower().EndsWith(Resources.ResourceStrings.GetString(26026)))
     result = Resources.ResourceStrings.GetString(28209);
    else if (value.ToLower().EndsWith(Resources.ResourceStrings.GetString(25987)))
     result = Resources.ResourceStrings.GetString(27518);
    else if (value.ToLower().EndsWith(Resources.ResourceStrings.GetString(25970)))
     result = Resources.ResourceStrings.GetString(27501);
    else if (value.ToLower().EndsWith(Resources.ResourceStrings.GetString(26015)))
     result = Resources.ResourceStrings.GetString(28246);
    else if (value.ToLower().EndsWith(Resources.ResourceStrings.GetString(26004)))
     result = Resources.ResourceStrings.GetString(28263);
   }
   else if (folderLanguage == 4)
   {
    // Language 4. Id 27665, tested here for the canonical 25970, is also used by language 7 for
    // the same canonical string, so the two branches share that match and that result.
    if (value.EndsWith(Resources.ResourceStrings.GetString(27535)))
     value = Resources.ResourceStrings.GetString(25896);
    else if (value.EndsWith(Resources.ResourceStrings.GetString(27576)))
     value = Resources.ResourceStrings.GetString(23534);
    else if (value.EndsWith(Resources.ResourceStrings.GetString(27613)))
     value = Resources.ResourceStrings.GetString(25923);
    else if (value.EndsWith(Resources.ResourceStrings.GetString(27648)))
     value = Resources.ResourceStrings.GetString(25936);
    else if (value.EndsWith(Resources.ResourceStrings.GetString(28278)))
     value = Resources.ResourceStrings.GetString(25949);
    else if (value.EndsWith(Resources.ResourceStrings.GetString(27686)))
     value = Resources.ResourceStrings.GetString(25987);
    else if (value.EndsWith(Resources.ResourceStrings.GetString(27665)))
     value = Resources.ResourceStrings.GetString(25970);
    else if (value.EndsWith(Resources.ResourceStrings.GetString(28315)))
     value = Resources.ResourceStrings.GetString(26015);
    else if (value.EndsWith(Resources.ResourceStrings.GetString(28328)))
     value = Resources.ResourceStrings.GetString(26004);

    // Language-4 lookup. Each arm returns its first-pass partner's id, for example 25936 gives
    // GetString(27648) and 26004 gives GetString(28328), so a first-pass hit normally comes back
    // out unchanged as the result.
    if (value.ToLower().EndsWith(Resources.ResourceStrings.GetString(25896)))
     result = Resources.ResourceStrings.GetString(27535);
    else if (value.ToLower().EndsWith(Resources.ResourceStrings.GetString(23534)))
     result = Resources.ResourceStrings.GetString(27576);
    else if (value.ToLower().EndsWith(Resources.ResourceStrings.GetString(25923)))
     result = Resources.ResourceStrings.GetString(27613);
    else if (value.ToLower().EndsWith(Resources.ResourceStrings.GetString(25936)))
     result = Resources.ResourceStrings.GetString(27648);
    else if (value.ToLower().EndsWith(Resources.ResourceStrings.GetString(25949)) || value.ToLower().EndsWith(Resources.ResourceStrings.GetString(26026)))
     result = Resources.ResourceStrings.GetString(28278);
    else if (value.ToLower().EndsWith(Resources.ResourceStrings.GetString(25987)))
     result = Resources.ResourceStrings.GetString(27686);
    else if (value.ToLower().EndsWith(Resources.ResourceStrings.GetString(25970)))
     result = Resources.ResourceStrings.GetString(27665);
    else if (value.ToLower().EndsWith(Resources.ResourceStrings.GetString(26015)))
     result = Resources.ResourceStrings.GetString(28315);
    else if (value.ToLower().EndsWith(Resources.ResourceStrings.GetString(26004)))
     result = Resources.ResourceStrings.GetString(28328);
   }
   else if (folderLanguage == 5)
   {
    // Language 5 reuses ids from other branches: 27501 (shared with languages 3 and 6) for the
    // canonical 25970, and 27767 (shared with language 6) for 25987. For those two endings,
    // languages 5 and 6 rewrite and return identically.
    if (value.EndsWith(Resources.ResourceStrings.GetString(27705)))
     value = Resources.ResourceStrings.GetString(25896);
    else if (value.EndsWith(Resources.ResourceStrings.GetString(27728)))
     value = Resources.ResourceStrings.GetString(23534);
    else if (value.EndsWith(Resources.ResourceStrings.GetString(27741)))
     value = Resources.ResourceStrings.GetString(25923);
    else if (value.EndsWith(Resources.ResourceStrings.GetString(27754)))
     value = Resources.ResourceStrings.GetString(25936);
    else if (value.EndsWith(Resources.ResourceStrings.GetString(28339)))
     value = Resources.ResourceStrings.GetString(25949);
    else if (value.EndsWith(Resources.ResourceStrings.GetString(27767)))
     value = Resources.ResourceStrings.GetString(25987);
    else if (value.EndsWith(Resources.ResourceStrings.GetString(27501)))
     value = Resources.ResourceStrings.GetString(25970);
    else if (value.EndsWith(Resources.ResourceStrings.GetString(28354)))
     value = Resources.ResourceStrings.GetString(26015);
    else if (value.EndsWith(Resources.ResourceStrings.GetString(28373)))
     value = Resources.ResourceStrings.GetString(26004);

    // Language-5 lookup, built from the same id pairs as the rewrite above. 25987 and 25970 return
    // the shared GetString(27767) and GetString(27501), and 25949 or 26026 returns
    // GetString(28339).
    if (value.ToLower().EndsWith(Resources.ResourceStrings.GetString(25896)))
     result = Resources.ResourceStrings.GetString(27705);
    else if (value.ToLower().EndsWith(Resources.ResourceStrings.GetString(23534)))
     result = Resources.ResourceStrings.GetString(27728);
    else if (value.ToLower().EndsWith(Resources.ResourceStrings.GetString(25923)))
     result = Resources.ResourceStrings.GetString(27741);
    else if (value.ToLower().EndsWith(Resources.ResourceStrings.GetString(25936)))
     result = Resources.ResourceStrings.GetString(27754);
    else if (value.ToLower().EndsWith(Resources.ResourceStrings.GetString(25949)) || value.ToLower().EndsWith(Resources.ResourceStrings.GetString(26026)))
     result = Resources.ResourceStrings.GetString(28339);
    else if (value.ToLower().EndsWith(Resources.ResourceStrings.GetString(25987)))
     result = Resources.ResourceStrings.GetString(27767);
    else if (value.ToLower().EndsWith(Resources.ResourceStrings.GetString(25970)))
     result = Resources.ResourceStrings.GetString(27501);
    else if (value.ToLower().EndsWith(Resources.ResourceStrings.GetString(26015)))
     result = Resources.ResourceStrings.GetString(28354);
    else if (value.ToLower().EndsWith(Resources.ResourceStrings.GetString(26004)))
     result = Resources.ResourceStrings.GetString(28373);
   }
   else if (folderLanguage == 6)
   {
    // Language 6 has its own ids for the first four and last three arms. Its sixth and seventh
    // arms use ids shared with language 5, so changing either resource affects both languages.
    if (value.EndsWith(Resources.ResourceStrings.GetString(27786)))
     value = Resources.ResourceStrings.GetString(25896);
    else if (value.EndsWith(Resources.ResourceStrings.GetString(27823)))
     value = Resources.ResourceStrings.GetString(23534);
    else if (value.EndsWith(Resources.ResourceStrings.GetString(27838)))
     value = Resources.ResourceStrings.GetString(25923);
    else if (value.EndsWith(Resources.ResourceStrings.GetString(27851)))
     value = Resources.ResourceStrings.GetString(25936);
    else if (value.EndsWith(Resources.ResourceStrings.GetString(28398)))
     value = Resources.ResourceStrings.GetString(25949);
    else if (value.EndsWith(Resources.ResourceStrings.GetString(27767)))
     value = Resources.ResourceStrings.GetString(25987);
    else if (value.EndsWith(Resources.ResourceStrings.GetString(27501)))
     value = Resources.ResourceStrings.GetString(25970);
    else if (value.EndsWith(Resources.ResourceStrings.GetString(28431)))
     value = Resources.ResourceStrings.GetString(26015);
    else if (value.EndsWith(Resources.ResourceStrings.GetString(28448)))
     value = Resources.ResourceStrings.GetString(26004);

    // Language-6 lookup. As in every branch, the fifth arm accepts either canonical ending, 25949
    // or 26026, and returns GetString(28398). Since value was rewritten only to 25949, the 26026
    // alternative is reached only when the input already ended with that text.
    if (value.ToLower().EndsWith(Resources.ResourceStrings.GetString(25896)))
     result = Resources.ResourceStrings.GetString(27786);
    else if (value.ToLower().EndsWith(Resources.ResourceStrings.GetString(23534)))
     result = Resources.ResourceStrings.GetString(27823);
    else if (value.ToLower().EndsWith(Resources.ResourceStrings.GetString(25923)))
     result = Resources.ResourceStrings.GetString(27838);
    else if (value.ToLower().EndsWith(Resources.ResourceStrings.GetString(25936)))
     result = Resources.ResourceStrings.GetString(27851);
    else if (value.ToLower().EndsWith(Resources.ResourceStrings.GetString(25949)) || value.ToLower().EndsWith(Resources.ResourceStrings.GetString(26026)))
     result = Resources.ResourceStrings.GetString(28398);
    else if (value.ToLower().EndsWith(Resources.ResourceStrings.GetString(25987)))
     result = Resources.ResourceStrings.GetString(27767);
    else if (value.ToLower().EndsWith(Resources.ResourceStrings.GetString(25970)))
     result = Resources.ResourceStrings.GetString(27501);
    else if (value.ToLower().EndsWith(Resources.ResourceStrings.GetString(26015)))
     result = Resources.ResourceStrings.GetString(28431);
    else if (value.ToLower().EndsWith(Resources.ResourceStrings.GetString(26004)))
     result = Resources.ResourceStrings.GetString(28448);
   }
   else if (folderLanguage == 7)
   {
    // Language 7 uses id 27665 for the canonical 25970, shared with language 4. Its other eight
    // ids are its own.
    if (value.EndsWith(Resources.ResourceStrings.GetString(27862)))
     value = Resources.ResourceStrings.GetString(25896);
    else if (value.EndsWith(Resources.ResourceStrings.GetString(27877)))
     value = Resources.ResourceStrings.GetString(23534);
    else if (value.EndsWith(Resources.ResourceStrings.GetString(27908)))
     value = Resources.ResourceStrings.GetString(25923);
    else if (value.EndsWith(Resources.ResourceStrings.GetString(27939)))
     value = Resources.ResourceStrings.GetString(25936);
    else if (value.EndsWith(Resources.ResourceStrings.GetString(28463)))
     value = Resources.ResourceStrings.GetString(25949);
    else if (value.EndsWith(Resources.ResourceStrings.GetString(27950)))
     value = Resources.ResourceStrings.GetString(25987);
    else if (value.EndsWith(Resources.ResourceStrings.GetString(27665)))
     value = Resources.ResourceStrings.GetString(25970);
    else if (value.EndsWith(Resources.ResourceStrings.GetString(28490)))
     value = Resources.ResourceStrings.GetString(26015);
    else if (value.EndsWith(Resources.ResourceStrings.GetString(28507)))
     value = Resources.ResourceStrings.GetString(26004);

    // Language-7 lookup. For example, a value lowercased to end in GetString(26015) returns
    // GetString(28490), the string its first-pass arm tested.
    if (value.ToLower().EndsWith(Resources.ResourceStrings.GetString(25896)))
     result = Resources.ResourceStrings.GetString(27862);
    else if (value.ToLower().EndsWith(Resources.ResourceStrings.GetString(23534)))
     result = Resources.ResourceStrings.GetString(27877);
    else if (value.ToLower().EndsWith(Resources.ResourceStrings.GetString(25923)))
     result = Resources.ResourceStrings.GetString(27908);
    else if (value.ToLower().EndsWith(Resources.ResourceStrings.GetString(25936)))
     result = Resources.ResourceStrings.GetString(27939);
    else if (value.ToLower().EndsWith(Resources.ResourceStrings.GetString(25949)) || value.ToLower().EndsWith(Resources.ResourceStrings.GetString(26026)))
     result = Resources.ResourceStrings.GetString(28463);
    else if (value.ToLower().EndsWith(Resources.ResourceStrings.GetString(25987)))
     result = Resources.ResourceStrings.GetString(27950);
    else if (value.ToLower().EndsWith(Resources.ResourceStrings.GetString(25970)))
     result = Resources.ResourceStrings.GetString(27665);
    else if (value.ToLower().EndsWith(Resources.ResourceStrings.GetString(26015)))
     result = Resources.ResourceStrings.GetString(28490);
    else if (value.ToLower().EndsWith(Resources.ResourceStrings.GetString(26004)))
     result = Resources.ResourceStrings.GetString(28507);
   }
   else if (folderLanguage == 8)
   {
    // Language 8 is the last recognized value. Any folderLanguage outside 1 to 8 skips every
    // branch, leaving value untouched and result empty.
    if (value.EndsWith(Resources.ResourceStrings.GetString(27967)))
     value = Resources.ResourceStrings.GetString(25896);
    else if (value.EndsWith(Resources.ResourceStrings.GetString(27986)))
     value = Resources.ResourceStrings.GetString(23534);
    else if (value.EndsWith(Resources.ResourceStrings.GetString(28005)))
     value = Resources.ResourceStrings.GetString(25923);
    else if (value.EndsWith(Resources.ResourceStrings.GetString(28022)))
     value = Resources.ResourceStrings.GetString(25936);
    else if (value.EndsWith(Resources.ResourceStrings.GetString(28516)))
     value = Resources.ResourceStrings.GetString(25949);
    else if (value.EndsWith(Resources.ResourceStrings.GetString(28062)))
     value = Resources.ResourceStrings.GetString(25987);
    else if (value.EndsWith(Resources.ResourceStrings.GetString(28043)))
     value = Resources.ResourceStrings.GetString(25970);
    else if (value.EndsWith(Resources.ResourceStrings.GetString(28535)))
     value = Resources.ResourceStrings.GetString(26015);
    else if (value.EndsWith(Resources.ResourceStrings.GetString(28552)))
     value = Resources.ResourceStrings.GetString(26004);

    // Language-8 lookup with the same pairing. For example, 23534 gives GetString(27986), and
    // 25949 or 26026 gives GetString(28516).
    if (value.ToLower().EndsWith(Resources.ResourceStrings.GetString(25896)))
     result = Resources.ResourceStrings.GetString(27967);
    else if (value.ToLower().EndsWith(Resources.ResourceStrings.GetString(23534)))
     result = Resources.ResourceStrings.GetString(27986);
    else if (value.ToLower().EndsWith(Resources.ResourceStrings.GetString(25923)))
     result = Resources.ResourceStrings.GetString(28005);
    else if (value.ToLower().EndsWith(Resources.ResourceStrings.GetString(25936)))
     result = Resources.ResourceStrings.GetString(28022);
    else if (value.ToLower().EndsWith(Resources.ResourceStrings.GetString(25949)) || value.ToLower().EndsWith(Resources.ResourceStrings.GetString(26026)))
     result = Resources.ResourceStrings.GetString(28516);
    else if (value.ToLower().EndsWith(Resources.ResourceStrings.GetString(25987)))
     result = Resources.ResourceStrings.GetString(28062);
    else if (value.ToLower().EndsWith(Resources.ResourceStrings.GetString(25970)))
     result = Resources.ResourceStrings.GetString(28043);
    else if (value.ToLower().EndsWith(Resources.ResourceStrings.GetString(26015)))
     result = Resources.ResourceStrings.GetString(28535);
    else if (value.ToLower().EndsWith(Resources.ResourceStrings.GetString(26004)))
     result = Resources.ResourceStrings.GetString(28552);
   }
   // result is either empty or one of the nine language strings for the active branch. Any rewrite
   // of value has already reached the caller through ref, whether or not result is empty.
   return result;
  }
 }
}
