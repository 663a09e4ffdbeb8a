/*
 * Reconfigures the main window whenever the operation mode selection changes. It first puts a
 * baseline set of controls into a hidden, unchecked or default-text state, then reads
 * operationModeCombo.SelectedIndex into the operationMode field and turns on only what the chosen
 * mode uses. Modes fall into four groups: mode 0, a set of ten modes (13, 14 and 29 to 36) that
 * show account fields instead of a destination path, mode 22, and all remaining modes, which take
 * a destination path and may offer a file name pattern or comparison options. Along the way it
 * writes the destinationKind, isExporting and exportFileName fields and the saveDialog settings,
 * with all text taken from ResourceStrings by numeric key.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Windows.Forms;
using MailBee.Mime;
using MailBee.ImapMail;
using Aspose.Email.Mapi;
using Microsoft.Identity.Client;
using Resources;

namespace MSGDuplicatesRemover
{
    public partial class MainWindow : Form
    {
        /// <summary>
        /// Event handler for the mode combo. It is written as reset-then-enable: each branch below
        /// only has to switch on the controls it needs, because this block has already hidden them.
        /// A new control that depends on the mode should be reset here too, or it keeps the state
        /// left by the previous mode.
        /// </summary>
        private void OnOperationModeChanged(object sender, EventArgs e)
        {
            // The action button caption is restored first, so the alternate caption set further
            // down for modes 30 to 32 never carries over into another mode.
            actionButton.Text = ResourceStrings.GetString(2806);
            serverLabel.Visible = false;
            serverTextBox.Visible = false;
            userNameLabel.Visible = false;
            portTextBox.Visible = false;
            gridLabel.Visible = false;
            SkipFolderCreationCheckBox.Visible = false;
            // The destination is cleared before branching. Any path that sets no destination, such
            // as the early return or a missing folder in modes 25 and 26, leaves the box empty
            // rather than showing the old mode's path.
            destinationTextBox.Text = "";
            browseButton.Enabled = true;
            EmailAddressesCheckBox.Visible = false;
            SenderCheckBox.Visible = false;
            ToCheckBox.Visible = false;
            CcCheckBox.Visible = false;
            SubjectCheckBox.Visible = false;
            BodyCheckBox.Visible = false;
            AttachmentsCheckBox.Visible = false;
            DeliveryTimeCheckBox.Visible = false;
            // The comparison checkboxes are both hidden and unchecked. Only modes 20 and 27 make
            // them visible and check them again below, so a hidden option is never left checked.
            EmailAddressesCheckBox.Checked = false;
            SenderCheckBox.Checked = false;
            ToCheckBox.Checked = false;
            CcCheckBox.Checked = false;
            SubjectCheckBox.Checked = false;
            BodyCheckBox.Checked = false;
            AttachmentsCheckBox.Checked = false;
            DeliveryTimeCheckBox.Checked = false;
            // desktopCheckBox is unchecked on every mode change. Its Visible state is decided
            // later by the mode branches.
            desktopCheckBox.Checked = false;
            plainImapCheckBox.Visible = false;
            SingleFolderCheckBox.Visible = false;
            LocalizedFolderNamesCheckBox.Visible = false;
            folderLanguageCombo.Visible = false;
            // The localized folder name controls start hidden and disabled. The account branches
            // re-enable them and take the language combo's Enabled state from the checkbox's
            // current Checked value. That value is not reset here, so it carries over between
            // modes.
            LocalizedFolderNamesCheckBox.Enabled = false;
            folderLanguageCombo.Enabled = false;
            batchLabel.Visible = false;
            maxSizeLabel.Visible = false;
            // The size and batch labels get their default captions back. Modes 13, 14 and 33
            // overwrite them below with their own captions.
            maxSizeLabel.Text = ResourceStrings.GetString(7083);
            batchLabel.Text = ResourceStrings.GetString(6762);
            // The results tab is removed on each call. This handler only changes its caption for
            // modes 30 to 32 and never adds the page back.
            mainTabs.TabPages.Remove(ResultsTabPage);
            // The selected index is stored in the operationMode field. The branches below then
            // test the field rather than the combo.
            operationMode = operationModeCombo.SelectedIndex;
            if (operationMode == 0)
            {
                filterLabel.Visible = true;
                destinationTextBox.Visible = true;
                browseButton.Visible = true;
                dateFilterLabel.Visible = false;
                userNameTextBox.Visible = false;
                passwordLabel.Visible = false;
                passwordTextBox.Visible = false;
                serverLabel.Visible = false;
                userNameLabel.Visible = false;
                serverTextBox.Visible = false;
                portTextBox.Visible = false;
                pstPerFolderCheck.Visible = true;
                desktopCheckBox.Visible = false;
                FileNamePatternComboBox.Enabled = false;
                FileNamePatternComboBox.Visible = false;
                fileNamePatternLabel.Visible = false;
                // Mode 0 starts from the user's desktop folder. The save dialog opens there, and
                // the full path is built from it below.
                destinationTextBox.Text = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                saveDialog.InitialDirectory = destinationTextBox.Text;
                // destinationKind gets the 5723 string only in modes 0 and 22, the two branches
                // that set up saveDialog. Every other branch that sets it uses the 5633 string.
                destinationKind = ResourceStrings.GetString(5723);
                DateTime dtdefaultDatetime = System.DateTime.Now;
                string strCurrentTime = dtdefaultDatetime.ToString(ResourceStrings.GetString(3720));
                string strDefaultFileName = string.Empty;
                // A title that differs from the 3192 string is used as the file name unchanged.
                // When the title equals that string, the 5630 string and the current time,
                // formatted with the 3720 format string, are appended so that names made at
                // different times differ.
                if (defaultTitle != ResourceStrings.GetString(3192))
                    strDefaultFileName = defaultTitle;
                else
                    strDefaultFileName = defaultTitle + ResourceStrings.GetString(5630) + strCurrentTime;
                // The dialog gets the bare name, while the text box below gets desktop folder +
                // 5627 string + name + 16046 string. The two stay in step only as long as both are
                // built from strDefaultFileName.
                saveDialog.FileName = strDefaultFileName;
                saveDialog.Filter = ResourceStrings.GetString(15619);
                destinationTextBox.Text = destinationTextBox.Text + ResourceStrings.GetString(5627) + strDefaultFileName + ResourceStrings.GetString(16046);
            }
            else
            {
                // Every non-zero mode starts with the per-folder option and the localized folder
                // name controls hidden. The account branch below turns the latter back on for the
                // modes that use them.
                pstPerFolderCheck.Visible = false;
                LocalizedFolderNamesCheckBox.Visible = false;
                folderLanguageCombo.Visible = false;
                LocalizedFolderNamesCheckBox.Enabled = false;
                folderLanguageCombo.Enabled = false;
                // These ten modes show account fields (user name, and for most of them a password)
                // instead of a destination path. Each mode first gets its own captions and options
                // in the chain below, and then the steps after the chain apply to all ten.
                if ((operationMode == 13) || (operationMode == 14)
                   || (operationMode == 29) || (operationMode == 30)
                   || (operationMode == 31) || (operationMode == 32)
                   || (operationMode == 33) || (operationMode == 34)
                   || (operationMode == 35) || (operationMode == 36))
                {
                    if (operationMode == 13)
                    {
                        SingleFolderCheckBox.Visible = true;
                        LocalizedFolderNamesCheckBox.Visible = true;
                        folderLanguageCombo.Visible = true;
                        LocalizedFolderNamesCheckBox.Enabled = true;
                        // The language combo is enabled only when localized folder names are
                        // already checked. This mirrors the checkbox state as it stands when the
                        // mode changes.
                        if (LocalizedFolderNamesCheckBox.Checked == true)
                            folderLanguageCombo.Enabled = true;
                        else folderLanguageCombo.Enabled = false;
                        batchLabel.Visible = true;
                        maxSizeLabel.Visible = true;
                        // Mode 13 relabels the date filter, size and batch labels. Modes 14 and 33
                        // follow the same pattern with their own caption keys, and all three share
                        // batch caption 16211.
                        dateFilterLabel.Text = ResourceStrings.GetString(16055);
                        maxSizeLabel.Text = ResourceStrings.GetString(16104);
                        batchLabel.Visible = true;
                        batchLabel.Text = ResourceStrings.GetString(16211);
                    }
                    else if (operationMode == 14)
                    {
                        SingleFolderCheckBox.Visible = true;
                        LocalizedFolderNamesCheckBox.Visible = true;
                        folderLanguageCombo.Visible = true;
                        LocalizedFolderNamesCheckBox.Enabled = true;
                        if (LocalizedFolderNamesCheckBox.Checked == true)
                            folderLanguageCombo.Enabled = true;
                        else folderLanguageCombo.Enabled = false;
                        batchLabel.Visible = true;
                        maxSizeLabel.Visible = true;
                        maxSizeLabel.Text = ResourceStrings.GetString(16681);
                        batchLabel.Text = ResourceStrings.GetString(16211);
                        dateFilterLabel.Text = ResourceStrings.GetString(16788);
                    }
                    else if (operationMode == 29)
                        dateFilterLabel.Text = ResourceStrings.GetString(9055);
                    else if (operationMode == 30)
                    {
                        // Modes 30 to 32 retitle the results tab and grid group with the same
                        // strings. They differ in the date filter caption and, for mode 30, in the
                        // grid label text.
                        ResultsTabPage.Text = ResourceStrings.GetString(16833);
                        gridGroup.Text = ResourceStrings.GetString(16864);
                        dateFilterLabel.Text = ResourceStrings.GetString(16913);
                        SingleFolderCheckBox.Visible = true;
                        LocalizedFolderNamesCheckBox.Visible = true;
                        folderLanguageCombo.Visible = true;
                        LocalizedFolderNamesCheckBox.Enabled = true;
                        if (LocalizedFolderNamesCheckBox.Checked == true)
                            folderLanguageCombo.Enabled = true;
                        else folderLanguageCombo.Enabled = false;
                        // The skip-folder-creation option is visible only in modes 30 to 32. It is
                        // enabled further down, while its Checked state is left as the user set
                        // it.
                        SkipFolderCreationCheckBox.Visible = true;
                        gridLabel.Visible = true;
                        gridLabel.Text = ResourceStrings.GetString(16958);
                        // If skip-folder-creation is already checked when one of these modes is
                        // chosen, the action button shows the 2823 caption instead of the 2806
                        // default set at the top.
                        if (SkipFolderCreationCheckBox.Checked == true)
                            actionButton.Text = ResourceStrings.GetString(2823);
                    }
                    else if (operationMode == 31)
                    {
                        ResultsTabPage.Text = ResourceStrings.GetString(16833);
                        gridGroup.Text = ResourceStrings.GetString(16864);
                        dateFilterLabel.Text = ResourceStrings.GetString(17092);
                        SingleFolderCheckBox.Visible = true;
                        LocalizedFolderNamesCheckBox.Visible = true;
                        folderLanguageCombo.Visible = true;
                        LocalizedFolderNamesCheckBox.Enabled = true;
                        if (LocalizedFolderNamesCheckBox.Checked == true)
                            folderLanguageCombo.Enabled = true;
                        else folderLanguageCombo.Enabled = false;
                        SkipFolderCreationCheckBox.Visible = true;
                        gridLabel.Visible = true;
                        gridLabel.Text = ResourceStrings.GetString(7482);
                        if (SkipFolderCreationCheckBox.Checked == true)
                            actionButton.Text = ResourceStrings.GetString(2823);
                    }
                    else if (operationMode == 32)
                    {
                        ResultsTabPage.Text = ResourceStrings.GetString(16833);
                        gridGroup.Text = ResourceStrings.GetString(16864);
                        dateFilterLabel.Text = ResourceStrings.GetString(17129);
                        SingleFolderCheckBox.Visible = true;
                        LocalizedFolderNamesCheckBox.Visible = true;
                        folderLanguageCombo.Visible = true;
                        LocalizedFolderNamesCheckBox.Enabled = true;
                        if (LocalizedFolderNamesCheckBox.Checked == true)
                            folderLanguageCombo.Enabled = true;
                        else folderLanguageCombo.Enabled = false;
                        SkipFolderCreationCheckBox.Visible = true;
                        gridLabel.Visible = true;
                        gridLabel.Text = ResourceStrings.GetString(7482);
                        if (SkipFolderCreationCheckBox.Checked == true)
                            actionButton.Text = ResourceStrings.GetString(2823);
                    }
                    else if (operationMode == 33)
                    {
                        SingleFolderCheckBox.Visible = true;
                        LocalizedFolderNamesCheckBox.Visible = true;
                        folderLanguageCombo.Visible = true;
                        LocalizedFolderNamesCheckBox.Enabled = true;
                        if (LocalizedFolderNamesCheckBox.Checked == true)
                            folderLanguageCombo.Enabled = true;
                        else folderLanguageCombo.Enabled = false;
                        batchLabel.Visible = true;
                        maxSizeLabel.Visible = true;
                        dateFilterLabel.Text = ResourceStrings.GetString(17176);
                        maxSizeLabel.Text = ResourceStrings.GetString(17229);
                        batchLabel.Visible = true;
                        batchLabel.Text = ResourceStrings.GetString(16211);
                    }
                    else if (operationMode == 34)
                        dateFilterLabel.Text = ResourceStrings.GetString(17340);
                    else if (operationMode == 35)
                        dateFilterLabel.Text = ResourceStrings.GetString(17385);
                    else if (operationMode == 36)
                        dateFilterLabel.Text = ResourceStrings.GetString(17422);

                    // The steps from here to the end of the block run for all ten account modes,
                    // after their mode-specific captions have been set.
                    destinationKind = ResourceStrings.GetString(5633);
                    desktopCheckBox.Visible = false;
                    FileNamePatternComboBox.Enabled = false;
                    FileNamePatternComboBox.Visible = false;
                    fileNamePatternLabel.Visible = false;
                    // plainImapCheckBox is shown for modes 13, 14 and 33 to 36, and hidden for 29
                    // to 32.
                    if (operationMode != 29 && operationMode != 30 && operationMode != 31 && operationMode != 32)
                        plainImapCheckBox.Visible = true;
                    else
                        plainImapCheckBox.Visible = false;
                    filterLabel.Visible = false;
                    destinationTextBox.Visible = false;
                    browseButton.Visible = false;
                    dateFilterLabel.Visible = true;
                    userNameTextBox.Visible = true;
                    // Mode 30 is the only account mode that hides the password label and field;
                    // the other nine show them.
                    if (operationMode == 30)
                    {
                        passwordLabel.Visible = false;
                        passwordTextBox.Visible = false;
                    }
                    else
                    {
                        passwordLabel.Visible = true;
                        passwordTextBox.Visible = true;
                    }
                    DateTime dtdefaultDatetime = System.DateTime.Now;
                    string strCurrentTime = dtdefaultDatetime.ToString(ResourceStrings.GetString(3720));
                    // The destination box is hidden in these modes but still receives the
                    // formatted current time as its text.
                    destinationTextBox.Text = strCurrentTime;
                    // Mode 30 only enables skip-folder-creation. Modes 31 and 32 also show a
                    // server field captioned with the 17465 string, while keeping the port and
                    // user name label hidden.
                    if (operationMode == 30)
                    {
                        SkipFolderCreationCheckBox.Enabled = true;
                    }
                    else if (operationMode == 31 || operationMode == 32)
                    {
                        serverLabel.Visible = true;
                        serverLabel.Text = ResourceStrings.GetString(17465);
                        serverTextBox.Visible = true;
                        userNameLabel.Visible = false;
                        portTextBox.Visible = false;
                        SkipFolderCreationCheckBox.Enabled = true;
                    }
                    else if (operationMode == 36)
                    {
                        // Mode 36 re-applies the localized-folder settings and shows the server
                        // field, port field and user name label together; its server caption comes
                        // from the 17492 string.
                        SingleFolderCheckBox.Visible = true;
                        LocalizedFolderNamesCheckBox.Visible = true;
                        folderLanguageCombo.Visible = true;
                        LocalizedFolderNamesCheckBox.Enabled = true;
                        if (LocalizedFolderNamesCheckBox.Checked == true)
                            folderLanguageCombo.Enabled = true;
                        else folderLanguageCombo.Enabled = false;
                        serverLabel.Visible = true;
                        serverLabel.Text = ResourceStrings.GetString(17492);
                        userNameLabel.Visible = true;
                        serverTextBox.Visible = true;
                        portTextBox.Visible = true;
                    }
                    else
                    {
                        // The remaining account modes (13, 14, 29, 33 to 35) hide all server and
                        // port controls.
                        serverLabel.Visible = false;
                        userNameLabel.Visible = false;
                        serverTextBox.Visible = false;
                        portTextBox.Visible = false;
                    }
                }
                else if ((operationMode == 22))
                {
                    // Mode 22 uses the same layout as mode 0 except that the per-folder option
                    // stays hidden.
                    filterLabel.Visible = true;
                    destinationTextBox.Visible = true;
                    browseButton.Visible = true;
                    dateFilterLabel.Visible = false;
                    userNameTextBox.Visible = false;
                    passwordLabel.Visible = false;
                    passwordTextBox.Visible = false;
                    serverLabel.Visible = false;
                    userNameLabel.Visible = false;
                    serverTextBox.Visible = false;
                    portTextBox.Visible = false;
                    desktopCheckBox.Visible = false;
                    FileNamePatternComboBox.Enabled = false;
                    FileNamePatternComboBox.Visible = false;
                    fileNamePatternLabel.Visible = false;
                    // Mode 22 builds its default name the same way as mode 0, from the desktop
                    // folder, defaultTitle and an optional timestamp.
                    destinationTextBox.Text = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                    saveDialog.InitialDirectory = destinationTextBox.Text;
                    destinationKind = ResourceStrings.GetString(5723);
                    DateTime dtdefaultDatetime = System.DateTime.Now;
                    string strCurrentTime = dtdefaultDatetime.ToString(ResourceStrings.GetString(3720));
                    string strDefaultFileName = string.Empty;
                    if (defaultTitle != ResourceStrings.GetString(3192))
                        strDefaultFileName = defaultTitle;
                    else
                        strDefaultFileName = defaultTitle + ResourceStrings.GetString(5630) + strCurrentTime;
                    saveDialog.FileName = strDefaultFileName;
                    // Only the dialog filter and the path suffix differ from mode 0: 17523 and
                    // 17554 here, against 15619 and 16046 there.
                    saveDialog.Filter = ResourceStrings.GetString(17523);
                    // The path is desktop folder + 5627 string + default name + 17554 string,
                    // while saveDialog.FileName keeps the name without the suffix.
                    destinationTextBox.Text = destinationTextBox.Text + ResourceStrings.GetString(5627) + strDefaultFileName + ResourceStrings.GetString(17554);
                }
                else
                {
                    // All other modes start with the file name pattern controls visible and
                    // enabled and the account fields hidden. The sub-branches below may hide or
                    // disable the pattern again.
                    FileNamePatternComboBox.Enabled = true;
                    FileNamePatternComboBox.Visible = true;
                    fileNamePatternLabel.Visible = true;
                    filterLabel.Visible = true;
                    destinationTextBox.Visible = true;
                    browseButton.Visible = true;
                    dateFilterLabel.Visible = false;
                    userNameTextBox.Visible = false;
                    passwordLabel.Visible = false;
                    passwordTextBox.Visible = false;
                    serverLabel.Visible = false;
                    userNameLabel.Visible = false;
                    serverTextBox.Visible = false;
                    portTextBox.Visible = false;
                    // Modes 20 and 27 show six comparison options and check them all as defaults.
                    // Mode 20 adds attachments and delivery time in the next block.
                    if (operationMode == 20 || operationMode == 27)
                    {
                        EmailAddressesCheckBox.Visible = true;
                        SenderCheckBox.Visible = true;
                        ToCheckBox.Visible = true;
                        CcCheckBox.Visible = true;
                        SubjectCheckBox.Visible = true;
                        BodyCheckBox.Visible = true;
                        EmailAddressesCheckBox.Checked = true;
                        SenderCheckBox.Checked = true;
                        ToCheckBox.Checked = true;
                        CcCheckBox.Checked = true;
                        SubjectCheckBox.Checked = true;
                        BodyCheckBox.Checked = true;
                    }
                    // This if/else chain picks exactly one of four paths: 20, 25, 26 or the
                    // general case. Mode 27 therefore reaches the general branch after its
                    // checkboxes have been set.
                    if (operationMode == 20)
                    {
                        AttachmentsCheckBox.Visible = true;
                        DeliveryTimeCheckBox.Visible = true;
                        AttachmentsCheckBox.Checked = true;
                        DeliveryTimeCheckBox.Checked = true;
                        FileNamePatternComboBox.Enabled = false;
                        desktopCheckBox.Visible = false;
                        fileNamePatternLabel.Visible = false;
                        FileNamePatternComboBox.Visible = false;
                        // Mode 20 hides the pattern and desktop options and builds desktop folder
                        // + 5627 string + title as its destination. The 5630 string and the
                        // current time are appended only when the title equals the 3192 string.
                        DateTime dtdefaultDatetime = System.DateTime.Now;
                        string strCurrentTime = dtdefaultDatetime.ToString(ResourceStrings.GetString(3720));
                        string strPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                        if (defaultTitle != ResourceStrings.GetString(3192))
                            strPath = strPath + ResourceStrings.GetString(5627) + defaultTitle;
                        else
                            strPath = strPath + ResourceStrings.GetString(5627) + defaultTitle + ResourceStrings.GetString(5630) + strCurrentTime;
                        destinationTextBox.Text = strPath;
                        destinationKind = ResourceStrings.GetString(5633);
                    }
                    else if (operationMode == 25)
                    {
                        // isExporting is cleared first. It is set to true only once a usable
                        // folder has been found, so any early exit leaves it false.
                        desktopCheckBox.Visible = false;
                        isExporting = false;
                        FileNamePatternComboBox.Enabled = false;
                        FileNamePatternComboBox.Visible = false;
                        fileNamePatternLabel.Visible = false;
                        // The search root is the roaming application data folder plus the 17563
                        // string.
                        string strDesktopPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                        strDesktopPath = strDesktopPath + ResourceStrings.GetString(17563);
                        // A missing root shows a warning and returns at once. destinationKind is
                        // then not updated, and the destination stays empty from the reset at the
                        // top.
                        if (System.IO.Directory.Exists(strDesktopPath) == false)
                        {
                            string strMsg = ResourceStrings.GetString(17606);
                            MessageBoxButtons messageBoxButtons = MessageBoxButtons.OK;
                            MessageBox.Show(strMsg, messageCaption, messageBoxButtons, MessageBoxIcon.Warning);
                            return;
                        }
                        // strProfile starts as an empty string, so a read failure that throws
                        // before the first assignment still gives a non-null value.
                        string strProfile = string.Empty;
                        try
                        {
                            // Only the second line of the file at this path is used; the first is
                            // read and discarded.
                            string outlookFilePath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + ResourceStrings.GetString(17746);
                            using (StreamReader sr = new StreamReader(outlookFilePath))
                            {
                                sr.ReadLine();
                                strProfile = sr.ReadLine();
                                // If the file is missing, the empty catch leaves strProfile as an
                                // empty string. If the file has fewer than two lines, ReadLine
                                // returns null, strProfile becomes null, and the Replace call
                                // throws into the same catch. Both cases fall through to the
                                // directory scan below.
                                strProfile = strProfile.Replace(ResourceStrings.GetString(17797), "");
                            }
                        }
                        catch { }
                        destinationKind = ResourceStrings.GetString(5633);
                        DirectoryInfo directory = new DirectoryInfo(strDesktopPath);
                        string DirectoryPath = string.Empty;
                        // The profile folder is used only when the name is non-null, non-empty and
                        // exists under the root. The null test must come before the path
                        // concatenation and Length checks in any reordering, since Length throws
                        // on null.
                        if (strProfile != null && System.IO.Directory.Exists(strDesktopPath + ResourceStrings.GetString(5627) + strProfile) && strProfile.Length > 0)
                        {
                            DirectoryPath = strDesktopPath + ResourceStrings.GetString(5627) + strProfile;
                        }
                        else
                        {
                            // As a fallback, the first child directory whose name ends with the
                            // 17832 string is taken. Enumeration order decides which one wins when
                            // several match.
                            foreach (DirectoryInfo childDir in directory.EnumerateDirectories())
                            {
                                if (childDir.Name.EndsWith(ResourceStrings.GetString(17832)) == true)
                                {
                                    DirectoryPath = childDir.FullName;
                                    break;
                                }
                            }
                        }
                        // An empty DirectoryPath means neither the profile folder nor any matching
                        // child was found.
                        if (DirectoryPath.Length > 0)
                        {
                            // The 17849 string is appended to the chosen folder. The result
                            // becomes exportFileName and the shown destination without a further
                            // existence check.
                            isExporting = true;
                            DirectoryPath = DirectoryPath + ResourceStrings.GetString(17849);
                            exportFileName = DirectoryPath;
                            destinationTextBox.Text = exportFileName;
                        }
                        else
                        {
                            // With no folder found, a warning is shown and isExporting stays
                            // false.
                            string strMsg = ResourceStrings.GetString(17888);
                            MessageBoxButtons messageBoxButtons = MessageBoxButtons.OK;
                            MessageBox.Show(strMsg, messageCaption, messageBoxButtons, MessageBoxIcon.Warning);
                        }
                    }
                    else if (operationMode == 26)
                    {
                        // Mode 26 follows the same export pattern as 25, but in local application
                        // data and without the profile lookup or warnings.
                        desktopCheckBox.Visible = false;
                        isExporting = false;
                        FileNamePatternComboBox.Enabled = false;
                        FileNamePatternComboBox.Visible = false;
                        fileNamePatternLabel.Visible = false;
                        // The path is local application data + 18056 string, then + 17849 string.
                        // Both levels must exist before isExporting is set and exportFileName is
                        // assigned.
                        string strDesktopPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                        strDesktopPath = strDesktopPath + ResourceStrings.GetString(18056);
                        // If either folder is missing, the branch ends silently, with isExporting
                        // false and the destination empty.
                        if (System.IO.Directory.Exists(strDesktopPath))
                        {
                            destinationKind = ResourceStrings.GetString(5633);
                            strDesktopPath = strDesktopPath + ResourceStrings.GetString(17849);
                            if (System.IO.Directory.Exists(strDesktopPath))
                            {
                                isExporting = true;
                                exportFileName = strDesktopPath;
                                destinationTextBox.Text = exportFileName;
                            }
                        }
                    }
                    else
                    {
                        // For the modes listed, the pattern combo stays visible but disabled and
                        // the desktop option is hidden. Any other mode reaching here gets both
                        // enabled and visible.
                        if (operationMode == 5 || operationMode == 12 || operationMode == 23 || operationMode == 25 || operationMode == 26)
                        {
                            FileNamePatternComboBox.Enabled = false;
                            desktopCheckBox.Visible = false;
                        }
                        else
                        {
                            FileNamePatternComboBox.Enabled = true;
                            desktopCheckBox.Visible = true;
                        }
                        // Mode 24 keeps the pattern combo enabled but hides the desktop option.
                        if (operationMode == 24)
                            desktopCheckBox.Visible = false;
                        if (desktopCheckBox.Checked == true)
                        {
                            int nIndex = strSourceDirectory.ToString().LastIndexOf('\\');
                            if (nIndex != -1)
                                destinationTextBox.Text = strSourceDirectory.Substring(0, nIndex);
                            else
                                destinationTextBox.Text = strSourceDirectory;
                            destinationKind = ResourceStrings.GetString(5633);
                            browseButton.Enabled = false;
                        }
                        else
                        {
                            // The default destination starts from the desktop folder and adds the
                            // title, with a timestamp when the title equals the 3192 string.
                            DateTime dtdefaultDatetime = System.DateTime.Now;
                            string strCurrentTime = dtdefaultDatetime.ToString(ResourceStrings.GetString(3720));
                            string strPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                            if (operationMode == 27)
                            {
                                // Mode 27 always ends the path with the 18065 string. When the
                                // title equals the 3192 string, it uses the 18074 string instead
                                // of 5630 before the time.
                                if (defaultTitle != ResourceStrings.GetString(3192))
                                    strPath = strPath + ResourceStrings.GetString(5627) + defaultTitle + ResourceStrings.GetString(18065);
                                else
                                    strPath = strPath + ResourceStrings.GetString(5627) + defaultTitle + ResourceStrings.GetString(18074) + strCurrentTime + ResourceStrings.GetString(18065);
                            }
                            else
                            {
                                // Every other mode gets desktop folder + 5627 string + title, plus
                                // the 5630 string and the time only when the title equals the 3192
                                // string.
                                if (defaultTitle != ResourceStrings.GetString(3192))
                                    strPath = strPath + ResourceStrings.GetString(5627) + defaultTitle;
                                else
                                    strPath = strPath + ResourceStrings.GetString(5627) + defaultTitle + ResourceStrings.GetString(5630) + strCurrentTime;
                            }
                            // The built path is shown as the destination, and destinationKind
                            // takes the 5633 string used by the non-dialog branches.
                            destinationTextBox.Text = strPath;
                            destinationKind = ResourceStrings.GetString(5633);
                        }
                    }
                }
            }
        }
    }
}
