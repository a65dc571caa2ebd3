// A stand-in for AutoCAD, the host: the application, its system variables and its documents.
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.Windows.Data;

namespace Autodesk.AutoCAD.ApplicationServices
{
	public static class Application
	{
		#region Fields
		private static Dictionary<string, object> m_systemVariables;
		private static UIBindings m_uiBindings;
		private static DocumentCollection m_documentManager;
		#endregion

		static Application()
		{
			Reset();
		}

		//Puts back the state a host starts with: AutoCAD's values on a machine without a touch screen,
		//nothing selected and no document open.
		public static void Reset()
		{
			m_systemVariables = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
			foreach (string name in new string[] { "BLOCKEDITOR", "TRACEMODE", "HATCHCREATION", "BLOCKTESTWINDOW",
				"TEXTEDITOR", "ARRAYEDITSTATE", "ARRAYCREATION", "MAXTOUCHES" })
				m_systemVariables[name] = (short)0;
			m_systemVariables["TILEMODE"] = (short)1;
			m_systemVariables["TOUCHMODE"] = (short)1;
			m_systemVariables["REFEDITNAME"] = "";
			m_systemVariables["CGEOCS"] = "";
			m_uiBindings = new UIBindings();
			m_documentManager = new DocumentCollection();
		}

		public static UIBindings UIBindings { get { return m_uiBindings; } }

		public static DocumentCollection DocumentManager { get { return m_documentManager; } }

		//The variable's value, or null where there is no such variable.
		public static object TryGetSystemVariable(string name)
		{
			object value;
			m_systemVariables.TryGetValue(name, out value);
			return value;
		}

		public static void SetSystemVariable(string name, object value)
		{
			m_systemVariables[name] = value;
		}
	}

	public class DocumentCollection
	{
		//The document being worked on, null until a host opens one.
		public Document MdiActiveDocument { get; set; }
	}

	public class Document
	{
	}
}
