// Stand-in for the Outlook item store of a handheld device, which these machines lack.
// It does the store's work on a plain file: the path in POOM_STORE, else poom.txt; no file is
// an empty store. One item a line, fields split by a tab: FolderCalendar, subject, location,
// start; or FolderTasks, subject, start date (a time is dropped). Dates are written
// yyyy-MM-dd HH:mm or yyyy-MM-dd.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

[assembly: System.Reflection.AssemblyVersion("1.0.0.0")]

namespace POOM
{
	public enum FolderType
	{
		FolderCalendar,
		FolderTasks
	}

	public class OutlookApplication : IDisposable
	{
		private string[] lines;

		public static OutlookApplication GetInstance()
		{
			return new OutlookApplication();
		}

		public void Logon()
		{
			string path = Environment.GetEnvironmentVariable("POOM_STORE");
			if(string.IsNullOrEmpty(path))
				path = "poom.txt";
			lines = File.Exists(path) ? File.ReadAllLines(path) : new string[0];
		}

		public void Logoff()
		{
			lines = null;
		}

		public string Version
		{
			get { return typeof(OutlookApplication).Assembly.GetName().Version.ToString(); }
		}

		public Folder GetFolder(FolderType type)
		{
			List<OutlookItem> items = new List<OutlookItem>();
			foreach(string line in lines)
			{
				string[] f = line.Split('\t');
				if(f[0] == "FolderCalendar" && type == FolderType.FolderCalendar)
					items.Add(new Appointment(f[1], f[2], ParseDate(f[3])));
				else if(f[0] == "FolderTasks" && type == FolderType.FolderTasks)
					items.Add(new Task(f[1], ParseDate(f[2])));
			}
			return new Folder(items);
		}

		private static DateTime ParseDate(string text)
		{
			return DateTime.ParseExact(text.Trim(), new string[] { "yyyy-MM-dd HH:mm", "yyyy-MM-dd" },
				CultureInfo.InvariantCulture, DateTimeStyles.None);
		}

		public void Dispose()
		{
			Logoff();
		}
	}

	public class Folder : IDisposable
	{
		private List<OutlookItem> items;

		internal Folder(List<OutlookItem> items)
		{
			this.items = items;
		}

		// Takes a restriction of terms "[Field]op value" joined by " AND ", op made of <, > and =,
		// and keeps the items that meet every term; a date field is compared, time and all, with
		// a date parsed in the current culture.
		public OutlookItemCollection RestrictItems(string restriction)
		{
			List<OutlookItem> kept = items;
			foreach(string term in restriction.Split(new string[] { " AND " }, StringSplitOptions.None))
			{
				int close = term.IndexOf(']');
				string field = term.Substring(0, close).Trim('[');
				string value = term.Substring(close + 1).TrimStart('<', '>', '=');
				string op = term.Substring(close + 1, term.Length - close - 1 - value.Length);
				kept = kept.FindAll(delegate(OutlookItem item)
				{
					object v = item.Field(field);
					int c = ((IComparable)v).CompareTo(v is DateTime ? DateTime.Parse(value, CultureInfo.CurrentCulture) : (object)value);
					return op.Contains("<") && c < 0 || op.Contains(">") && c > 0 || op.Contains("=") && c == 0;
				});
			}
			return new OutlookItemCollection(kept);
		}

		public void Dispose()
		{
		}
	}

	public class OutlookItemCollection : IDisposable
	{
		private List<OutlookItem> items;

		internal OutlookItemCollection(List<OutlookItem> items)
		{
			this.items = items;
		}

		public int Count
		{
			get { return items.Count; }
		}

		// Addressed from 1 to Count.
		public OutlookItem this[int index]
		{
			get { return items[index - 1]; }
		}

		public void Sort(string field, bool descending)
		{
			string name = field.Trim('[', ']');
			items.Sort(delegate(OutlookItem a, OutlookItem b)
			{
				int c = ((IComparable)a.Field(name)).CompareTo(b.Field(name));
				return descending ? -c : c;
			});
		}

		public void Dispose()
		{
		}
	}

	public abstract class OutlookItem : IDisposable
	{
		internal abstract object Field(string name);

		public void Dispose()
		{
		}
	}

	public class Appointment : OutlookItem
	{
		public readonly string Subject;
		public readonly string Location;
		public readonly DateTime Start;

		internal Appointment(string subject, string location, DateTime start)
		{
			Subject = subject;
			Location = location;
			Start = start;
		}

		internal override object Field(string name)
		{
			switch(name)
			{
				case "Subject": return Subject;
				case "Location": return Location;
				case "Start": return Start;
			}
			throw new ArgumentException("Unknown appointment field: " + name);
		}
	}

	public class Task : OutlookItem
	{
		public readonly string Subject;
		public readonly DateTime Start;

		// A task's start is a date: the store drops its time.
		internal Task(string subject, DateTime start)
		{
			Subject = subject;
			Start = start.Date;
		}

		internal override object Field(string name)
		{
			switch(name)
			{
				case "Subject": return Subject;
				case "StartDate": return Start;
			}
			throw new ArgumentException("Unknown task field: " + name);
		}
	}
}
