/*
 * A Windows Forms window that moves timetable data between an XML file and a server-side store
 * through a working-copy file beside the executable. Open parses a chosen file, lists its contents
 * and saves its raw text as the working copy. Commit parses that working copy again and hands the
 * result to a server object, which either moves to a new timetable ID or deletes the current
 * timetable before it runs. Update runs a different server object, shows the XML it generates and
 * passes that scheduler, with the working-copy path, to an XML writer. Each click replaces the
 * shared m_abstractXML and m_abstractServer fields, and the global GMETHOD.g_nTimetableID carries
 * the chosen timetable between steps.
 */
using System;

using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using System.IO;

using TimeTableLinking.Objects;
using TimeTableLinking.Process;
using TimeTableLinking.Utility;
using TimeTableLinking.Globals;


namespace TimeTableLinking.Gui
{
    public class FormTest : System.Windows.Forms.Form
    {
        /// <summary>
        /// Replaced on each Open, Commit and Update: an XMLReadFile after Open or Commit, an
        /// XMLWriteFile after Update.
        /// </summary>
        AbstractXML m_abstractXML;
        /// <summary>
        /// Set only by Commit and Update, each time to a new object; Commit gives it a parsed
        /// scheduler, Update reads the scheduler it produces.
        /// </summary>
        AbstractServer m_abstractServer;

        /// <summary>
        /// Holds the last connection dialog shown; a new one is created on every Connect click.
        /// </summary>
        FormConnection m_frmConnect;

        private ListBox listBox;
        private Button button_Open;
        private OpenFileDialog openFileDialog;
        private Button button_Save;
        private SaveFileDialog saveFileDialog;
        private RichTextBox richTextBox;
        private Button button_Connect;
        private Button button_Update;
        private System.ComponentModel.IContainer components = null; 

        public FormTest()
        {
            InitializeComponent();
        }
        private void button_Open_Click(object sender, EventArgs e)
        {
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                String strFileName = openFileDialog.FileName;

                m_abstractXML = new XMLReadFile(strFileName);
                // m_abstractXML must be assigned first, because Display reads the raw file through
                // it.
                Display(m_abstractXML.m_ttScheduler);

                // The working copy goes under the executable's folder, at "<exe
                // folder>\<Path_Folder_Xml_Default>\<Path_File_Xml_Default>". Commit reads that
                // same path back.
                String _strAppPath = Path.GetDirectoryName(Application.ExecutablePath);
                if (!System.IO.Directory.Exists(String.Format("{0}\\{1}", _strAppPath, DEFINE.Path_Folder_Xml_Default)))
                    System.IO.Directory.CreateDirectory(String.Format("{0}\\{1}", _strAppPath, DEFINE.Path_Folder_Xml_Default));
                String _strPath = String.Format("{0}\\{1}\\{2}", _strAppPath, DEFINE.Path_Folder_Xml_Default, DEFINE.Path_File_Xml_Default);
                // Runs after Display, so the working copy gets the text just loaded from the
                // chosen file rather than whatever the box showed before.
                File.WriteAllText(_strPath, richTextBox.Text);
            }
        }

        /// <summary>
        /// Fills the rich text box with the source file's raw text and the list box with one line
        /// per item of the parsed scheduler. Requires m_abstractXML to be an XMLReadFile, which
        /// button_Open_Click sets just before calling it.
        /// </summary>
        private void Display(TimeTabling scheduler)
        {
            XMLReadFile xmlFile = (XMLReadFile)m_abstractXML;
            richTextBox.Text = System.IO.File.ReadAllText(xmlFile.FileName);
                   
            
            // Cleared first so that opening a second file does not append to the lines of the
            // first.
            listBox.Items.Clear();

            listBox.Items.Add(scheduler.Institution_Name);
            listBox.Items.Add(scheduler.Comments);
            
            // Each section is skipped when its list is null, so a file lacking a section still
            // displays the rest.
            if (scheduler.Hours_List != null)
            {
                foreach (Hour cHour in scheduler.Hours_List)
                {
                    listBox.Items.Add(cHour.Name);
                }
            }

            if (scheduler.Days_List != null)
            {
                foreach (Day cDay in scheduler.Days_List)
                {
                    listBox.Items.Add(cDay.Name);
                }
            }

            if (scheduler.Students_List != null)
            {
                foreach (Year cYear in scheduler.Students_List)
                {
                    // One line per year: name, student count and group count, for example "Y1 120
                    // 4".
                    listBox.Items.Add(cYear.Name + " " + cYear.Number_of_Students + " " + cYear.Groups_List.Count);
                }
            }

            if (scheduler.Teachers_List != null)
            {
                foreach (Teacher cTeacher in scheduler.Teachers_List)
                {
                    listBox.Items.Add(cTeacher.Name);
                }
            }

            if (scheduler.Subjects_List != null)
            {
                foreach (Subject cSubject in scheduler.Subjects_List)
                {
                    listBox.Items.Add(cSubject.Name);
                }
            }

            if (scheduler.Buildings_List != null)
            {
                foreach (Building cBuilding in scheduler.Buildings_List)
                {
                    listBox.Items.Add(cBuilding.Name);
                }
            }

            if (scheduler.Rooms_List != null)
            {
                foreach (Room cRoom in scheduler.Rooms_List)
                {
                    // Name, building name and capacity, for example a room "A101" in building
                    // "Main" with capacity 40 gives "A101 Main 40".
                    listBox.Items.Add(cRoom.Name + " " + cRoom.Building.Name + " " + cRoom.Capacity);
                }
            }

            if (scheduler.Activity_Tags_List != null)
            {
                foreach (Activity_Tag cActivity_Tag in scheduler.Activity_Tags_List)
                {
                    listBox.Items.Add("Activity_Tag: " + cActivity_Tag.Name);
                }
            }

            if (scheduler.Activities_List != null)
            {
                foreach (Activity cActivity in scheduler.Activities_List)
                {
                    // Lists the teacher count, subject, duration, total duration, both IDs, the
                    // active flag and the students, separated by spaces.
                    listBox.Items.Add("Activity: " + "Teacher_Number " + cActivity.Teachers_List.Count.ToString() + " " + cActivity.Subject.Name + " " + cActivity.Duration.ToString() + " "
                        + cActivity.Total_Duration.ToString() + " " + cActivity.Id + " " + cActivity.Activity_Group_Id + " " + cActivity.Active.ToString() + " " + cActivity.Students);
                }
            }

            if (scheduler.Time_Constraints_List != null)
            {
                foreach (Time_Constraint cTime_Constraint in scheduler.Time_Constraints_List)
                {
                    listBox.Items.Add("Time constraint: " + cTime_Constraint.ToString());
                }
            }

            if (scheduler.Space_Constraints_List != null)
            {
                foreach (Space_Constraint cSpace_Constraint in scheduler.Space_Constraints_List)
                {
                    listBox.Items.Add("Space constraint: " + cSpace_Constraint.ToString());
                }
            }
        }
        /// <summary>
        /// Bound to the button labelled "Commit". It works from the working copy on disk, so it
        /// needs an earlier Open or Update to have written that file.
        /// </summary>
        private void button_Commit_Click(object sender, EventArgs e)
        {
            TimetableSelectionForm _frmTimetableSelection = new TimetableSelectionForm(false);
            if (_frmTimetableSelection.ShowDialog() != DialogResult.OK)
                return;

            String _strAppPath = Path.GetDirectoryName(Application.ExecutablePath);
            String _strPath = String.Format("{0}\\{1}\\{2}", _strAppPath, DEFINE.Path_Folder_Xml_Default, DEFINE.Path_File_Xml_Default);
            // With no working copy, the commit stops without showing any message.
            if (!File.Exists(_strPath))
                return;
            richTextBox.Clear();
            richTextBox.Text = File.ReadAllText(_strPath);

            // Parses the file from disk again rather than reusing an earlier object, so the commit
            // uses whichever of Open or Update wrote the file last.
            m_abstractXML = new XMLReadFile(_strPath);
            m_abstractServer = new ServerCommitFromXML();
            // The server object has no scheduler of its own, so this must be set before Execute.
            m_abstractServer.m_ttScheduler = m_abstractXML.m_ttScheduler;

            MessageBoxStyle.MessageBoxStyle_YesNo frmMessage = new MessageBoxStyle.MessageBoxStyle_YesNo
                ("Thông báo", "Cập nhật TKB:\nTạo mới hay ghi đè TKB hiện hành?", "Chấp nhận - tạo mới TKB trong CSDL CYRAFEN_Timetable.\nTừ chối - ghi đè lên TKB hiện hành trong CSDL CYRAFEN_Timetable.\n");
            frmMessage.ShowDialog();
            DialogResult _msgResult = frmMessage.DialogResult;

            // Yes creates a new timetable, No deletes the current one so the commit overwrites it,
            // and closing the box cancels the commit.
            if (_msgResult == DialogResult.Cancel)
                return;
            if (_msgResult == DialogResult.Yes)
            {
                // The global ID moves to the next empty ID after the current one, so Execute and
                // the list entry below both use the new timetable.
                GMETHOD.g_nTimetableID = m_abstractServer.GetNextEmptyTimetableID(GMETHOD.g_nTimetableID);
            }
            else 
            {
                // The ID stays the same, so the timetable is written again under the number just
                // deleted.
                m_abstractServer.DeleteTimetable(GMETHOD.g_nTimetableID);
            }

            m_abstractServer.Execute();
            // Runs after Execute and records the ID chosen above.
            m_abstractServer.InsertEntryInTimetableList(GMETHOD.g_nTimetableID);

            MessageBoxStyle.MessageBoxStyle_Ok _frmMessageUpdateComplete = new MessageBoxStyle.MessageBoxStyle_Ok
                ("Thông báo", "Cập nhật thông tin thành công", "Dữ liệu cơ bản đã được cập nhật lên CSDL CYRAFEN_Timetable");
            _frmMessageUpdateComplete.ShowDialog();
        }
        /// <summary>
        /// Shows the connection dialog modally and does nothing with its result.
        /// </summary>
        private void button_Connect_Click(object sender, EventArgs e)
        {
            m_frmConnect = new FormConnection();
            m_frmConnect.ShowDialog();
        }
        private void button_Update_Click(object sender, EventArgs e)
        {
            TimetableSelectionForm _frmTimetableSelection = new TimetableSelectionForm(true);
            if (_frmTimetableSelection.ShowDialog() != DialogResult.OK)
                return;

            // Execute must run before m_ttScheduler is read below, since this handler supplies no
            // scheduler of its own.
            m_abstractServer = new ServerUpdateToXML();
            m_abstractServer.Execute();

            richTextBox.Clear();
            richTextBox.Text = m_abstractServer.m_ttScheduler.GenerateXML();

            String strAppPath = Path.GetDirectoryName(Application.ExecutablePath);
            
            // Creates the working-copy folder if it is missing, as Open does, so a file can be
            // placed there.
            if(!System.IO.Directory.Exists(String.Format("{0}\\{1}", strAppPath, DEFINE.Path_Folder_Xml_Default)))
                    System.IO.Directory.CreateDirectory(String.Format("{0}\\{1}", strAppPath, DEFINE.Path_Folder_Xml_Default));

            // From here m_abstractXML is no longer an XMLReadFile; Display is only reached through
            // Open, which replaces it first.
            m_abstractXML = new XMLWriteFile(m_abstractServer.m_ttScheduler
                , String.Format("{0}\\{1}\\{2}", strAppPath, DEFINE.Path_Folder_Xml_Default, DEFINE.Path_File_Xml_Default));
        }
        /// <summary>
        /// Standard form disposal: releases designer components only when called with disposing
        /// true, then lets the base class clean up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: places the list, text box and four buttons and wires their Click
        /// handlers; the button named button_Save shows "Commit" and calls button_Commit_Click.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormTest));
            this.listBox = new System.Windows.Forms.ListBox();
            this.button_Open = new System.Windows.Forms.Button();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.button_Save = new System.Windows.Forms.Button();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.richTextBox = new System.Windows.Forms.RichTextBox();
            this.button_Connect = new System.Windows.Forms.Button();
            this.button_Update = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // listBox
            // 
            this.listBox.FormattingEnabled = true;
            this.listBox.Location = new System.Drawing.Point(12, 12);
            this.listBox.Name = "listBox";
            this.listBox.Size = new System.Drawing.Size(709, 186);
            this.listBox.TabIndex = 0;
            // 
            // button_Open
            // 
            this.button_Open.Location = new System.Drawing.Point(646, 386);
            this.button_Open.Name = "button_Open";
            this.button_Open.Size = new System.Drawing.Size(75, 23);
            this.button_Open.TabIndex = 1;
            this.button_Open.Text = "Open";
            this.button_Open.UseVisualStyleBackColor = true;
            this.button_Open.Click += new System.EventHandler(this.button_Open_Click);
            // 
            // openFileDialog
            // 
            this.openFileDialog.Filter = "All files (*.*)|*.*";
            this.openFileDialog.InitialDirectory = "C:\\";
            // 
            // button_Save
            // 
            this.button_Save.Location = new System.Drawing.Point(565, 386);
            this.button_Save.Name = "button_Save";
            this.button_Save.Size = new System.Drawing.Size(75, 23);
            this.button_Save.TabIndex = 2;
            this.button_Save.Text = "Commit";
            this.button_Save.UseVisualStyleBackColor = true;
            this.button_Save.Click += new System.EventHandler(this.button_Commit_Click);
            // 
            // saveFileDialog
            // 
            this.saveFileDialog.Filter = "TKB (*.fet)|*.fet";
            this.saveFileDialog.InitialDirectory = "C:\\";
            // 
            // richTextBox
            // 
            this.richTextBox.Location = new System.Drawing.Point(12, 204);
            this.richTextBox.Name = "richTextBox";
            this.richTextBox.Size = new System.Drawing.Size(709, 176);
            this.richTextBox.TabIndex = 3;
            this.richTextBox.Text = "";
            // 
            // button_Connect
            // 
            this.button_Connect.Location = new System.Drawing.Point(484, 386);
            this.button_Connect.Name = "button_Connect";
            this.button_Connect.Size = new System.Drawing.Size(75, 23);
            this.button_Connect.TabIndex = 4;
            this.button_Connect.Text = "Connect";
            this.button_Connect.UseVisualStyleBackColor = true;
            this.button_Connect.Click += new System.EventHandler(this.button_Connect_Click);
            // 
            // button_Update
            // 
            this.button_Update.Location = new System.Drawing.Point(403, 386);
            this.button_Update.Name = "button_Update";
            this.button_Update.Size = new System.Drawing.Size(75, 23);
            this.button_Update.TabIndex = 5;
            this.button_Update.Text = "Update";
            this.button_Update.UseVisualStyleBackColor = true;
            this.button_Update.Click += new System.EventHandler(this.button_Update_Click);
            // 
            // FormTest
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(733, 421);
            this.Controls.Add(this.button_Update);
            this.Controls.Add(this.button_Connect);
            this.Controls.Add(this.richTextBox);
            this.Controls.Add(this.button_Save);
            this.Controls.Add(this.button_Open);
            this.Controls.Add(this.listBox);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormTest";
            this.Text = "XML2SQL Adapter";
            this.ResumeLayout(false);

        }
    }
}
