// Runs Form1 against store files made for today, clicks its buttons and reads what it shows.
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using TestManagedPOOM;

class Tests
{
	static int passed, failed;
	static string store = Path.GetTempFileName();

	static void Main()
	{
		// Setting POOM_STORE before any click makes OutlookApplication.Logon read the temporary
		// file, so each Store call changes what the next click sees.
		Environment.SetEnvironmentVariable("POOM_STORE", store);
		DateTime today = DateTime.Today;
		using(Form1 form = new Form1())
		{
			form.Show();
			ListBox list = (ListBox)Get(form, "lbAppointments");

			// Today has Standup at 9:00 and Lunch at 12:00; yesterday's item, tomorrow's midnight
			// item and the task must not show, and Standup must come first although it is written
			// second.
			Store("FolderCalendar\tLunch\tCafe\t" + Day(today.AddHours(12)),
				"FolderCalendar\tStandup\tRoom 1\t" + Day(today.AddHours(9)),
				"FolderCalendar\tOld\tCafe\t" + Day(today.AddDays(-1).AddHours(9)),
				"FolderCalendar\tNext\tCafe\t" + Day(today.AddDays(1)),
				"FolderTasks\tTask\t" + Day(today));
			Click(form, "btnAppointments");
			Check("appointments today, by start",
				"Standup (Room 1-" + today.AddHours(9) + ")|Lunch (Cafe-" + today.AddHours(12) + ")", Items(list));

			// Call's 08:00 time is dropped by Task, so both of today's tasks show today at
			// midnight, ordered by subject.
			Store("FolderTasks\tWrite\t" + today.ToString("yyyy-MM-dd"),
				"FolderTasks\tCall\t" + Day(today.AddHours(8)),
				"FolderTasks\tLater\t" + Day(today.AddDays(1)),
				"FolderCalendar\tLunch\tCafe\t" + Day(today));
			Click(form, "btnTasks");
			Check("tasks today, by subject", "Call (" + today + ")|Write (" + today + ")", Items(list));

			// The previous click filled the list, so an empty result also shows that old items are
			// cleared.
			Store("FolderTasks\tLater\t" + Day(today.AddDays(1)));
			Click(form, "btnTasks");
			Check("a day with nothing leaves the list empty", "", Items(list));

			string caption = null, message = null;
			// The version click opens a modal box that blocks PerformClick; every 100 ms this
			// timer looks for an open form other than Form1, records its caption and text, and
			// closes it so the click returns.
			Timer timer = new Timer();
			timer.Interval = 100;
			timer.Tick += delegate
			{
				Form box = null;
				foreach(Form f in Application.OpenForms)
					if(f != form)
						box = f;
				if(box == null)
					return;
				timer.Stop();
				caption = box.Text;
				message = (string)Get(box, "msgbox_text");
				box.Close();
			};
			timer.Start();
			Click(form, "btnVersion");
			Check("version in a message box", form.Text + ": Outlook version : "
				+ typeof(POOM.OutlookApplication).Assembly.GetName().Version, caption + ": " + message);
		}
		File.Delete(store);
		Console.WriteLine("{0} passed, {1} failed", passed, failed);
		// Any failed check gives exit code 1.
		Environment.Exit(failed > 0 ? 1 : 0);
	}

	static string Day(DateTime date)
	{
		// The invariant culture matches ParseDate's "yyyy-MM-dd HH:mm" pattern on any machine.
		return date.ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture);
	}

	static void Store(params string[] lines)
	{
		File.WriteAllLines(store, lines);
	}

	static object Get(object owner, string field)
	{
		return owner.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
	}

	static void Click(Form form, string button)
	{
		((Button)Get(form, button)).PerformClick();
	}

	static string Items(ListBox list)
	{
		// CopyTo into a string array needs every list item to be a string.
		string[] texts = new string[list.Items.Count];
		list.Items.CopyTo(texts, 0);
		return string.Join("|", texts);
	}

	static void Check(string name, string expected, string got)
	{
		bool ok = expected == got;
		if(ok)
			passed++;
		else
			failed++;
		Console.WriteLine("{0} {1}{2}", ok ? "pass" : "FAIL", name, ok ? "" : ": expected [" + expected + "], got [" + got + "]");
	}
}
