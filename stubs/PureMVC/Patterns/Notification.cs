// Stand-in for PureMVC's Notification: a named message with an optional body and type.
using PureMVC.Interfaces;

namespace PureMVC.Patterns
{
	public class Notification : INotification
	{
		public Notification(string name)
			: this(name, null, null)
		{
		}

		public Notification(string name, object body)
			: this(name, body, null)
		{
		}

		public Notification(string name, object body, string type)
		{
			Name = name;
			Body = body;
			Type = type;
		}

		public string Name { get; private set; }

		public object Body { get; set; }

		public string Type { get; set; }

		public override string ToString()
		{
			return "Notification Name: " + Name + "\nBody: " + (Body == null ? "null" : Body.ToString()) + "\nType: " + (Type ?? "null");
		}
	}
}
