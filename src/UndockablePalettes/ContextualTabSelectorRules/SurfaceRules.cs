/*
 * Answers, for contextual ribbon tab rules, whether a selection holds only one kind of surface,
 * and whether a block reference inserts a block containing a solid or surface. Each surface test
 * passes a single class name to Selection.ContainsOnly. The block test reads the reference's
 * BlockTableRecord value through its type descriptor and walks that block's entities. It compares
 * each entity's class name with the surface class list.
 */
using System;
using System.Collections;
using System.ComponentModel;
using Autodesk.AutoCAD.Windows.Data;

namespace Autodesk.AutoCAD.Ribbon
{
	public class SurfaceRules
	{
		#region Fields
		/// <summary>
		/// Created when the class is first used and handed out by Instance.
		/// </summary>
		private static SurfaceRules m_instance = new SurfaceRules();

		//The class names of all surfaces.
		private static string[] m_surfaceClasses = new string[] {
			"ExtrudedSurface", "LoftedSurface", "OffsetSurface", "BlendSurface", "PatchSurface",
			"FilletSurface", "NetworkSurface", "ExtendSurface", "SweptSurface", "RevolvedSurface",
			"PlaneSurface", "NurbSurface", "Surface" };
		#endregion

		public static SurfaceRules Instance { get { return m_instance; } }

		#region Properties
		public bool ExtrudedSurfaceSelected(Selection selection)
		{
			return selection.ContainsOnly("ExtrudedSurface");
		}

		public bool LoftedSurfaceSelected(Selection selection)
		{
			return selection.ContainsOnly("LoftedSurface");
		}

		public bool OffsetSurfaceSelected(Selection selection)
		{
			return selection.ContainsOnly("OffsetSurface");
		}

		public bool BlendSurfaceSelected(Selection selection)
		{
			return selection.ContainsOnly("BlendSurface");
		}

		public bool PatchSurfaceSelected(Selection selection)
		{
			return selection.ContainsOnly("PatchSurface");
		}

		public bool FilletSurfaceSelected(Selection selection)
		{
			return selection.ContainsOnly("FilletSurface");
		}

		public bool NetworkSurfaceSelected(Selection selection)
		{
			return selection.ContainsOnly("NetworkSurface");
		}

		public bool ExtendSurfaceSelected(Selection selection)
		{
			return selection.ContainsOnly("ExtendSurface");
		}

		public bool SweptSurfaceSelected(Selection selection)
		{
			return selection.ContainsOnly("SweptSurface");
		}

		public bool RevolvedSurfaceSelected(Selection selection)
		{
			return selection.ContainsOnly("RevolvedSurface");
		}

		/// <summary>
		/// The class name tested is PlaneSurface, which differs from the method's name.
		/// </summary>
		public bool PlanarSurfaceSelected(Selection selection)
		{
			return selection.ContainsOnly("PlaneSurface");
		}

		public bool NurbSurfaceSelected(Selection selection)
		{
			return selection.ContainsOnly("NurbSurface");
		}

		public bool GenericSurfaceSelected(Selection selection)
		{
			return selection.ContainsOnly("Surface");
		}

		//True when the block that the block reference inserts holds a solid or a surface.
		public bool BlockWithSolidOrSurfaceSelected(object objectId)
		{
			ICustomTypeDescriptor blockReference = (ICustomTypeDescriptor)objectId;
			// A reference without a BlockTableRecord value gets null from the collection's
			// indexer, so GetValue then throws instead of returning false.
			IEnumerable block = (IEnumerable)blockReference.GetProperties()["BlockTableRecord"].GetValue(blockReference);
			foreach (ICustomTypeDescriptor entity in block)
			{
				string className = entity.GetClassName();
				// For example, SweptSurface is found at index 8, giving true at once, while Line
				// gives -1 and the loop goes on.
				if (className == "Solid3d" || Array.IndexOf(m_surfaceClasses, className) >= 0)
					return true;
			}
			// Reached for an empty block or one with no solid or surface.
			return false;
		}
		#endregion
	}
}
