// A stand-in for AutoCAD, the host: the UI bindings the ribbon reads, and the selection.
using System.Collections.Generic;
using System.ComponentModel;
using Autodesk.AutoCAD.ApplicationServices;

namespace Autodesk.AutoCAD.Windows.Data
{
	public class UIBindings
	{
		#region Fields
		private BindingCollections m_collections = new BindingCollections();
		private SystemVariableLookup m_systemVariables = new SystemVariableLookup();
		private CommandStack m_activeCommands = new CommandStack();
		private GeoData m_geoData = new GeoData();
		#endregion

		public BindingCollections Collections { get { return m_collections; } }
		public ILookup<SystemVariable> SystemVariables { get { return m_systemVariables; } }
		public CommandStack ActiveCommands { get { return m_activeCommands; } }
		public GeoData GeoData { get { return m_geoData; } }
	}

	public class BindingCollections
	{
		private Selection m_selection = new Selection();

		public Selection Selection { get { return m_selection; } }
	}

	public class GeoData
	{
		public bool IsGeoCsSupported { get; set; }
	}

	public class CommandStack
	{
	}

	public interface ILookup<T>
	{
		T this[string name] { get; }
	}

	public class SystemVariable
	{
		private string m_name;

		public SystemVariable(string name)
		{
			m_name = name;
		}

		//Read live from the application, null where there is no such variable.
		public object Value { get { return Application.TryGetSystemVariable(m_name); } }
	}

	internal class SystemVariableLookup : ILookup<SystemVariable>
	{
		public SystemVariable this[string name] { get { return new SystemVariable(name); } }
	}

	//The objects selected now, set by a host.
	public class Selection : List<ICustomTypeDescriptor>
	{
		private CommonProperties m_commonProperties;

		public Selection()
		{
			m_commonProperties = new CommonProperties(this);
		}

		public CommonProperties CommonProperties { get { return m_commonProperties; } }

		//True when something is selected and all of it is of that class.
		public bool ContainsOnly(string className)
		{
			return Count > 0 && TrueForAll(item => item.GetClassName() == className);
		}

		public bool ContainsAny(string className)
		{
			return Exists(item => item.GetClassName() == className);
		}

		public bool ContainsOnlyTrace()
		{
			return Count > 0 && TrueForAll(item => IsTrue(item, "IsTrace"));
		}

		public bool isContainSectionViewHatch()
		{
			return Exists(item => item.GetClassName() == "Hatch" && IsTrue(item, "IsSectionViewHatch"));
		}

		public bool isOnlySectionViewHatchs()
		{
			return ContainsOnly("Hatch") && TrueForAll(item => IsTrue(item, "IsSectionViewHatch"));
		}

		public bool ContainsOnlyCoordinationModel()
		{
			return ContainsOnly("CoordinationModel");
		}

		public bool ContainsOnlyGeoMapImage()
		{
			return ContainsOnly("GeomapImage");
		}

		internal static object GetValue(ICustomTypeDescriptor item, string name)
		{
			PropertyDescriptor property = item.GetProperties()[name];
			return property == null ? null : property.GetValue(item);
		}

		private static bool IsTrue(ICustomTypeDescriptor item, string name)
		{
			return true.Equals(GetValue(item, name));
		}
	}

	//The named values of the selected objects.
	public class CommonProperties
	{
		private Selection m_selection;

		internal CommonProperties(Selection selection)
		{
			m_selection = selection;
		}

		//Null unless every selected object has that name.
		public CommonProperty this[string name]
		{
			get
			{
				if (m_selection.Count == 0 || !m_selection.TrueForAll(item => item.GetProperties()[name] != null))
					return null;
				object value = Selection.GetValue(m_selection[0], name);
				return new CommonProperty(m_selection.TrueForAll(item => Equals(Selection.GetValue(item, name), value)) ? value : null);
			}
		}
	}

	public class CommonProperty
	{
		private object m_value;

		internal CommonProperty(object value)
		{
			m_value = value;
		}

		//The value the selected objects share, null where they differ.
		public object GetValue()
		{
			return m_value;
		}

		public object GetValue(object component)
		{
			return m_value;
		}
	}
}
