// A stand-in for AutoCAD, the host: a drawing's objects, by class name and named values.
// There is no drawing database: an object's ObjectId value is the object itself, and a block
// holds its entities.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace Autodesk.AutoCAD.DatabaseServices
{
	public class DBObject : CustomTypeDescriptor, IEnumerable
	{
		#region Fields
		private string m_className;
		private Dictionary<string, object> m_values = new Dictionary<string, object>();
		private List<DBObject> m_entities = new List<DBObject>();
		#endregion

		public DBObject(string className)
		{
			m_className = className;
			m_values["ObjectId"] = this;
		}

		//A named value, as the Properties palette shows it.
		public object this[string name]
		{
			set { m_values[name] = value; }
		}

		//Adds an entity to the block.
		public void Add(DBObject entity)
		{
			m_entities.Add(entity);
		}

		public IEnumerator GetEnumerator()
		{
			return m_entities.GetEnumerator();
		}

		public override string GetClassName()
		{
			return m_className;
		}

		public override PropertyDescriptorCollection GetProperties()
		{
			List<PropertyDescriptor> properties = new List<PropertyDescriptor>();
			foreach (string name in m_values.Keys)
				properties.Add(new Value(name));
			return new PropertyDescriptorCollection(properties.ToArray());
		}

		//Reads a named value of the object it is given.
		private class Value : PropertyDescriptor
		{
			public Value(string name) : base(name, null)
			{
			}

			public override Type ComponentType { get { return typeof(DBObject); } }
			public override bool IsReadOnly { get { return false; } }
			public override Type PropertyType { get { return typeof(object); } }
			public override bool CanResetValue(object component) { return false; }
			public override object GetValue(object component) { return ((DBObject)component).m_values[Name]; }
			public override void ResetValue(object component) { }
			public override void SetValue(object component, object value) { ((DBObject)component).m_values[Name] = value; }
			public override bool ShouldSerializeValue(object component) { return false; }
		}
	}

	public enum ContentType
	{
		BlockContent,
		MTextContent
	}
}

namespace Autodesk.AutoCAD.GraphicsInterface
{
	public enum DrawableType
	{
		PointLight,
		SpotLight
	}
}

namespace Autodesk.AutoCAD.Internal
{
	public static class Utils
	{
		//True when the object is an associative array of that kind: Rectangular, Polar or Path.
		public static bool IsAssociativeArrayRibbonContextApplicable(string kind, object objectId)
		{
			return kind.Equals(Autodesk.AutoCAD.Windows.Data.Selection.GetValue((ICustomTypeDescriptor)objectId, "ArrayType"));
		}
	}
}
