/*
 * A test form that reads Outlook data through the POOM wrapper and shows it in a message box or a
 * list box. Each button click gets an application instance, logs on, runs one query and logs off.
 * The Appointments and Tasks buttons fill the same list box, and each clears it before adding new
 * rows. Every wrapper object is disposed by a using block when the click finishes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using POOM;

namespace TestManagedPOOM
{
	/// <summary>
	/// Form1 の概要の説明です。
	/// </summary>
	public class Form1 : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button btnVersion;
		private System.Windows.Forms.Button btnAppointments;
		private System.Windows.Forms.ListBox lbAppointments;
		private System.Windows.Forms.Button btnTasks;

		public Form1()
		{
			InitializeComponent();
		}

		/// <summary>
		/// 使用されているリソースに後処理を実行します。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// No resources of its own are released here, since each click disposes its own POOM
			// objects.
			base.Dispose( disposing );
		}
		#region Windows フォーム デザイナで生成されたコード

		private System.Windows.Forms.MainMenu mainMenu1;
		private void InitializeComponent()
		{
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.btnVersion = new System.Windows.Forms.Button();
			this.btnAppointments = new System.Windows.Forms.Button();
			this.lbAppointments = new System.Windows.Forms.ListBox();
			this.btnTasks = new System.Windows.Forms.Button();
			// 
			// btnVersion
			// 
			this.btnVersion.Location = new System.Drawing.Point(16, 16);
			this.btnVersion.Size = new System.Drawing.Size(200, 20);
			this.btnVersion.Text = "Version";
			this.btnVersion.Click += new System.EventHandler(this.btnVersion_Click);
			// 
			// btnAppointments
			// 
			this.btnAppointments.Location = new System.Drawing.Point(16, 48);
			this.btnAppointments.Size = new System.Drawing.Size(200, 20);
			this.btnAppointments.Text = "Appointments";
			this.btnAppointments.Click += new System.EventHandler(this.btnAppointments_Click);
			// 
			// lbAppointments
			// 
			this.lbAppointments.Location = new System.Drawing.Point(16, 176);
			this.lbAppointments.Size = new System.Drawing.Size(200, 82);
			// 
			// btnTasks
			// 
			this.btnTasks.Location = new System.Drawing.Point(16, 80);
			this.btnTasks.Size = new System.Drawing.Size(200, 20);
			this.btnTasks.Text = "Tasks";
			this.btnTasks.Click += new System.EventHandler(this.btnTasks_Click);
			// 
			// Form1
			// 
			this.Controls.Add(this.lbAppointments);
			this.Controls.Add(this.btnVersion);
			this.Controls.Add(this.btnAppointments);
			this.Controls.Add(this.btnTasks);
			this.Menu = this.mainMenu1;
			this.MinimizeBox = false;
			this.Text = "TestManagedPOOM";
		}
		#endregion

		/// <summary>
		/// アプリケーションのメイン エントリ ポイントです。
		/// </summary>
		static void Main() 
		{
			// Blocks in the message loop until the form closes.
			Application.Run(new Form1());
		}

		private void btnVersion_Click(object sender, System.EventArgs e)
		{
			using(OutlookApplication app = OutlookApplication.GetInstance())
			{
				app.Logon();
				string version = app.Version;
				MessageBox.Show("Outlook version : " + version, this.Text);
				app.Logoff();
			}
		}

		private void btnAppointments_Click(object sender, System.EventArgs e)
		{
			// Clears the results of any earlier Appointments or Tasks click, because both fill
			// this box.
			lbAppointments.Items.Clear();
			using(OutlookApplication app = OutlookApplication.GetInstance())
			{
				app.Logon();
				using(Folder folder = app.GetFolder(FolderType.FolderCalendar))
				{
					// Format "d" gives the current culture's short date, so the filter text
					// follows the device's regional settings.
					// Start holds a time of day, so today runs from today's midnight up to tomorrow's.
					DateTime now = DateTime.Now;
					string today = now.ToString("d");
					string tomorrow = now.AddDays(1).ToString("d");
					using(OutlookItemCollection items = folder.RestrictItems(string.Format("[Start]>={0} AND [Start]<{1}", today, tomorrow)))
					{
						int count = items.Count;
						// An empty result skips the sort and the loop.
						if(count > 0)
						{
							items.Sort("[Start]", false);
							// The collection is indexed from 1 to Count inclusive, so a count of 3
							// reads items 1, 2 and 3.
							for (int i = 1; i <= count; i++)
							{
								// The cast assumes every item in the calendar folder is an
								// Appointment, and each item is disposed once its row is added.
								using(Appointment appoint = (Appointment)items[i])
								{
									string text = string.Format("{0} ({1}-{2})", appoint.Subject, appoint.Location, appoint.Start);
									lbAppointments.Items.Add(text);
								}
							}
						}
					}
				}
				app.Logoff();
			}
		}

		private void btnTasks_Click(object sender, System.EventArgs e)
		{
			lbAppointments.Items.Clear();
			using(OutlookApplication app = OutlookApplication.GetInstance())
			{
				app.Logon();
				using(Folder folder = app.GetFolder(FolderType.FolderTasks))
				{
					string today = DateTime.Now.ToString("d");
					// Keeps only tasks whose StartDate equals today's short-date text.
					using(OutlookItemCollection items = folder.RestrictItems(string.Format("[StartDate]={0}", today)))
					{
						int count = items.Count;
						if(count > 0)
						{
							items.Sort("[Subject]", false);
							for (int i = 1; i <= count; i++)
							{
								using(Task task = (Task)items[i])
								{
									string text = string.Format("{0} ({1})", task.Subject, task.Start);
									lbAppointments.Items.Add(text);
								}
							}
						}
					}
				}
				app.Logoff();
			}
		}
	}
}
