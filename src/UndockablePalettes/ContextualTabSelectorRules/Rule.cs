/*
 * Holds one ribbon tab rule. The id, display name, modal flag, theme and trigger are set by the
 * constructor and cannot change afterwards, while Tabs hands out the rule's own list so a host can
 * add tabs to it.
 */
using System;
using System.Collections.Generic;

namespace Autodesk.AutoCAD.Ribbon
{
	public class Rule
	{
		//What a rule reads when it is evaluated.
		public enum TriggerCondition
		{
			Selection = 1,
			SystemVariable = 2
		}

		#region Fields
		private string m_id;
		private string m_displayName;
		private bool m_isModal;
		private string m_theme;
		private TriggerCondition m_trigger;
		/// <summary>
		/// Created empty with the rule and never replaced, so tabs a host adds through Tabs stay
		/// with this rule.
		/// </summary>
		private List<string> m_tabs = new List<string>();
		#endregion

		#region Constructor
		public Rule(string id, string displayName, bool isModal, string theme, TriggerCondition trigger)
		{
			m_id = id;
			m_displayName = displayName;
			m_isModal = isModal;
			m_theme = theme;
			m_trigger = trigger;
		}
		#endregion

		#region Properties
		public string Id { get { return m_id; } }
		public string DisplayName { get { return m_displayName; } }
		public bool IsModal { get { return m_isModal; } }
		public string Theme { get { return m_theme; } }
		public TriggerCondition Trigger { get { return m_trigger; } }

		//The ribbon tabs a host attaches to the rule.
		public List<string> Tabs { get { return m_tabs; } }
		#endregion
	}
}
