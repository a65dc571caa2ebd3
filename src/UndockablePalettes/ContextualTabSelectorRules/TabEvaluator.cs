/*
 * Decides which contextual ribbon tabs to show by running a fixed list of boolean predicates
 * against the current AutoCAD selection and system variables. The constructor fills m_rules with
 * one Rule per predicate. Evaluate then walks those rules by index, calls the matching predicate,
 * and appends that rule's Tabs to the result when it returns true. The predicates read live state
 * through the Selection and SystemVariables properties, which fetch from Application.UIBindings on
 * each access, so results reflect the moment Evaluate runs. The position of each Rule in m_rules
 * and the index Evaluate uses for it must stay in step.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Autodesk.AutoCAD.Internal;
using Autodesk.AutoCAD.Windows.Data;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.GraphicsInterface;

namespace Autodesk.AutoCAD.Ribbon
{
	/// <summary>
	/// Implements ITabEvaluator and keeps no state beyond the rule array, so every input a
	/// predicate uses is fetched from the application at call time.
	/// </summary>
	public class TabEvaluator : ITabEvaluator
	{
		#region Fields
		/// <summary>
		/// Rules in evaluation order. Entry i is read by the i-th block of Evaluate, and each
		/// entry's first constructor argument matches the name of the predicate called for it; for
		/// example, index 18 is AcXrefSelected. Inserting or removing an entry without editing
		/// Evaluate pairs rules with the wrong predicates.
		/// </summary>
		private Rule[] m_rules;
		#endregion
        
		#region Properties

		/// <summary>
		/// Returns true when every string in tabs is present in selectedTabs, so an empty tabs list
		/// yields true. Evaluate uses it to skip a rule whose tabs are all already collected.
		/// Example: selectedTabs [A, B] with tabs [B] gives true; with tabs [B, C] the loop stops
		/// at C and returns false.
		/// </summary>
		private bool ContainsAll(ICollection<string> selectedTabs, List<string> tabs)
		{
			// Each step calls Contains on selectedTabs, which Evaluate passes as its List, so the
			// cost is tabs.Count linear scans of the result built so far.
			for (int i = 0; i < tabs.Count; i++)
			{
				// The first missing tab ends the search; later entries are not examined.
				if (!selectedTabs.Contains(tabs[i]))
					return false;
			}
	
			// Reached only when no entry was missing, which includes the case where tabs is empty.
			return true;
		}

		//The rule for display contextual tabs based on arc selection.
		private bool AcArcSelected()
		{
			// The string passed to Selection.ContainsOnly is matched by the Selection collection.
			// Most rules below differ only in this string, so a plain type rule is added by
			// copying one of them with a new name.
			return Selection.ContainsOnly("Arc");
		}

		//The rule for display contextual tabs based on attribute definition selection.
		private bool AcAttributeDefinitionSelected()
		{
			return Selection.ContainsOnly("AttributeDefinition");
		}

		private bool AcBlockEditorInProgress()
		{
			// The (short) cast unboxes the variable's Value and succeeds only if the boxed object
			// is an Int16. Otherwise an InvalidCastException is raised, and the catch in Evaluate
			// skips this rule. Only the value 1 gives true.
			return (short)SystemVariables["BLOCKEDITOR"].Value == 1;        
		}
		//The rule for displaying contextual tabs based on block selection.
		private bool AcBlockSelected()
		{
			// Requires a BlockReference-only selection and the shared ClassName value to compare
			// equal to an empty string. If GetValue returns null, the Equals call throws and
			// Evaluate skips the rule. AcXrefSelected, the associative array rules and
			// AcBlockWithSolidOrSurfaceSelected also start from BlockReference-only selections,
			// and each of them is tested independently of this one.
			return Selection.ContainsOnly("BlockReference") && Selection.CommonProperties["ClassName"].GetValue().Equals("");
		}

		//The rule for displaying contextual tabs based on body selection.
		private bool AcBodySelected()
		{
			return Selection.ContainsOnly("Body");
		}

		//The rule for displaying contextual tabs based on camera selection.
		private bool AcCameraSelected()
		{
			return Selection.ContainsOnly("Camera");
		}

		//The rule for displaying contextual tabs based on circle selection.
		private bool AcCircleSelected()
		{
			return Selection.ContainsOnly("Circle");
		}

		//The rule for dsplaying contextual tabs based on dimension selection.
		private bool AcAlignedDimensionSelected()
		{
			return Selection.ContainsOnly("AlignedDimension");
		}

		private bool Ac3PointAngularDimensionSelected()
		{
			// Three-point angular dimensions use the Point3AngularDimension string, while the next
			// rule uses LineAngularDimension2, so the two angular rules test different strings.
			return Selection.ContainsOnly("Point3AngularDimension");
		}

		private bool AcAngularDimensionSelected()
		{
			return Selection.ContainsOnly("LineAngularDimension2");
		}

		private bool AcArcDimensionSelected()
		{
			return Selection.ContainsOnly("ArcDimension");
		}

		private bool AcDiametricDimensionSelected()
		{
			return Selection.ContainsOnly("DiametricDimension");
		}

		private bool AcJoggedDimensionSelected()
		{
			// Jogged dimensions are matched by RadialDimensionLarge, a different string from the
			// RadialDimension tested by AcRadialDimensionSelected.
			return Selection.ContainsOnly("RadialDimensionLarge");
		}

		private bool AcRadialDimensionSelected()
		{
			return Selection.ContainsOnly("RadialDimension");
		}

		private bool AcRotatedDimensionSelected()
		{
			return Selection.ContainsOnly("RotatedDimension");
		}

		//The rule for displaying contextual tabs based on DGN underlay.
		private bool AcDgnUnderlaySelected()
		{
			// The underlay rules differ only in their reference string; PDF underlays use
			// PdfReference further down.
			return Selection.ContainsOnly("DgnReference");
		}
		//The rule for displaying contextual tabs based on DWF underlay.
		private bool AcDwfUnderlaySelected()
		{
			return Selection.ContainsOnly("DwfReference");
		}

		//The rule for displaying contextual tabs based on ellipse selection.
		private bool AcEllipseSelected()
		{
			return Selection.ContainsOnly("Ellipse");
		}

		//The rule for displaying contextual tabs based on xref selection.
		private bool AcXrefSelected()
		{
			// Evaluated left to right with short-circuit &&. First the selection must hold only
			// BlockReference items. Then the first item's BlockTableRecord value is cast to
			// ICustomTypeDescriptor, and its IsFromExternalReference property is read and unboxed
			// to bool. Next the first item must expose IsComparedReference with a false value.
			// Finally TRACEMODE must not be 2 and the selection must not be trace-only. The null
			// test before the IsComparedReference cast keeps a missing property from throwing.
			// Only Selection[0] is examined for the reference checks.
			return Selection.ContainsOnly("BlockReference") &&
				(bool)((ICustomTypeDescriptor)Selection[0].GetProperties()["BlockTableRecord"].GetValue(Selection[0]))
				.GetProperties()["IsFromExternalReference"].GetValue(
				Selection[0].GetProperties()["BlockTableRecord"].GetValue(Selection[0])) &&
				//this rule should only enable external refs. accesible through the external references palette.
				((Selection[0].GetProperties()["IsComparedReference"] != null) && (!(bool)Selection[0].GetProperties()["IsComparedReference"].GetValue(Selection[0])))
				&& (short)SystemVariables["TRACEMODE"].Value != 2 && !Selection.ContainsOnlyTrace();
		}

		//The rule for displaying contextual tabs based on helix selection.  
		private bool AcHelixSelected()
		{
			return Selection.ContainsOnly("Helix");
		}

		private bool AcHatchCreation()
		{
			// True while HATCHCREATION is 1. The hatch selection rules below require 0, so
			// creation and selection tabs for hatches are never both added by one evaluation.
			return (short)SystemVariables["HATCHCREATION"].Value == 1;
		}

		//The rule for displaying contextual tabs based on hatch selection.
		private bool AcGradientSelected()
		{
			return false;
		}

		private bool AcHatchSelected()
		{
			// Count >= 1 rejects an empty selection before the type test. Together with
			// AcHatchSelected_SV this splits hatch-only selections: this rule needs
			// isContainSectionViewHatch to be false, and the other needs isOnlySectionViewHatchs
			// to be true.
			return (Selection.Count >= 1) && Selection.ContainsOnly("Hatch") &&
				((short)SystemVariables["HATCHCREATION"].Value == 0) && !Selection.isContainSectionViewHatch();
		}

        private bool AcHatchSelected_SV()
        {
            // Shares its first three conditions with AcHatchSelected, so the section view test at
            // the end is the only difference between the two. Changing one of the shared
            // conditions usually means changing both rules.
            return (Selection.Count >= 1) && Selection.ContainsOnly("Hatch") &&
                ((short)SystemVariables["HATCHCREATION"].Value == 0) && Selection.isOnlySectionViewHatchs();
        }

		private bool AcSolidFillHatchSelected()
		{
			return false;
		}

		//The rule for displaying contextual tabs based on image selection.
		private bool AcRasterImageSelected()
		{
			// Raster images are matched by the RasterImage string.
			return Selection.ContainsOnly("RasterImage");
		}

		//The rule that displays the contextual tab based on leaders selection.
		private bool AcLeadersSelected()
		{
			// Matches the Leader string; multileaders go through the MLeader rules further down
			// instead.
			return Selection.ContainsOnly("Leader");
		}

		//The rule for displaying contextual tabs based on line selection.
		private bool AcLineSelected()
		{
			return Selection.ContainsOnly("Line");
		}

		//The rule for displaying contextual tabs based on point light selection.
		private bool AcPointLightsSelected()
		{
			// LightType is read as a value common to the whole selection and cast to DrawableType.
			// If GetValue returns null, unboxing throws and Evaluate catches it. If the common
			// value is neither PointLight nor SpotLight, both light rules return false.
			return Selection.ContainsOnly("Lights") &&
				(DrawableType)Selection.CommonProperties["LightType"].GetValue() == DrawableType.PointLight;
		}

		//The rule for displaying contextual tabs based on spot light selection.
		private bool AcSpotLightsSelected()
		{
			// Same shape as AcPointLightsSelected, differing only in the DrawableType compared, so
			// at most one of the two is true for a given common LightType.
			return Selection.ContainsOnly("Lights") &&
				(DrawableType)Selection.CommonProperties["LightType"].GetValue() == DrawableType.SpotLight;
		}

		//The rule for displaying contextual tabs based on smooth mesh selection.
		private bool AcSmoothMeshSelected()
		{
			return Selection.ContainsOnly("SubDMesh");
		}

		//The rule for displaying contextual tabs based on smooth mesh faces selection.
		private bool AcSmoothMeshFaceSubentitySelected()
		{
			// Count > 0 and the null check on ParentType run before the Type cast, so an empty
			// selection, or one without a ParentType property, returns false without throwing. The
			// rule needs the common ParentType to be a type named SubDMesh and at least one
			// FaceSubEntity item.
			return Selection.Count > 0 &&
				Selection.CommonProperties["ParentType"] != null &&
				((Type)Selection.CommonProperties["ParentType"].GetValue()).Name == "SubDMesh" &&
				Selection.ContainsAny("FaceSubEntity");
		}

		//The rule for displaying contextual tabs based on smooth mesh creases selection.
		private bool AcSmoothMeshCreaseSubentitySelected()
		{
			// Identical to the face rule except that the last test is negated. Whenever the shared
			// SubDMesh conditions hold, exactly one of the two subentity rules returns true; for
			// example, a selection with no FaceSubEntity item lands here.
			return Selection.Count > 0 &&
				Selection.CommonProperties["ParentType"] != null &&
				((Type)Selection.CommonProperties["ParentType"].GetValue()).Name == "SubDMesh" &&
				!Selection.ContainsAny("FaceSubEntity");
		}

		private bool AcOneBlockMLeaderSelected()
		{
			// Compares the selection's common ContentType against BlockContent, while
			// AcOneTextMLeaderSelected compares against MTextContent, so for a given value the two
			// never both return true.
			return Selection.ContainsOnly("MLeader") &&
				(ContentType)Selection.CommonProperties["ContentType"].GetValue(null) == Autodesk.AutoCAD.DatabaseServices.ContentType.BlockContent;
		}

		private bool AcOneTextMLeaderSelected()
		{
			return Selection.ContainsOnly("MLeader") &&
				(ContentType)Selection.CommonProperties["ContentType"].GetValue(null) == Autodesk.AutoCAD.DatabaseServices.ContentType.MTextContent;
		}

		//The rule for displaying contextual tabs based on multiple insert block selection.
		private bool AcMInsertBlockSelected()
		{
			// Matched by the MInsertBlock string rather than BlockReference.
			return Selection.ContainsOnly("MInsertBlock");
		}

		//The rule for displaying contextual tabs based on PDF underlay selection.
		private bool AcPdfUnderlaySelected()
		{
			return Selection.ContainsOnly("PdfReference");
		}

		//The rule for displaying contextual tabs based on polyface mesh selection.
		private bool AcPolyfaceMeshSelected()
		{
			return Selection.ContainsOnly("PolyFaceMesh");
		}

		//The rule for displaying contextual tabs based on polygon mesh selection.
		private bool AcPolygonMeshSelected()
		{
			return Selection.ContainsOnly("PolygonMesh");
		}

		//The rule for displaying contextual tabs based on point selection.
		private bool AcPointSelected()
		{
			// Points are matched by the DBPoint string.
			return Selection.ContainsOnly("DBPoint");
		}

		//The rule for displaying contextual tabs based on polyline selection.
		private bool AcPolylineSelected()
		{
			return Selection.ContainsOnly("Polyline");
		}

		//The rule for displaying contextual tabs based on polyline planar three-dimension selection.
		private bool Ac3DPolylineSelected()
		{
			// Polyline3d is a separate string from the Polyline used above, so 2D and 3D polylines
			// reach different rules.
			return Selection.ContainsOnly("Polyline3d");
		}

		//The rule for displaying contextual tabs based on ray selection.
		private bool AcRaySelected()
		{
			return Selection.ContainsOnly("Ray");
		}

		//The rule for displaying contextual tabs based on reference editing mode.
		private bool AcRefEditInProgress()
		{
			// First of three conditions: REFEDITNAME must be a non-empty string. Null or empty
			// gives false without reading the other variables.
			if (!String.IsNullOrEmpty((string)SystemVariables["REFEDITNAME"].Value))
			{
				// Application.TryGetSystemVariable is checked first, so the SystemVariables lookup
				// and short cast run only for variables that exist. When a variable is absent, its
				// half of the test counts as passed. Because AcSketchViewsEdit needs
				// VIEWSKETCHMODE to be 1, this rule and that one are never both true in one
				// evaluation.
				if ((Application.TryGetSystemVariable("VIEWSKETCHMODE") == null || (short)SystemVariables["VIEWSKETCHMODE"].Value == 0) &&
					(Application.TryGetSystemVariable("TRACEMODE") == null || (short)SystemVariables["TRACEMODE"].Value != 2))
					return true;
			}
			// Reached when REFEDITNAME is empty or when sketch or trace mode blocks the rule.
			return false;
		}

		//The rule for displaying contextual tabs based on region selection.
		private bool AcRegionSelected()
		{
			return Selection.ContainsOnly("Region");
		}

		//The rule for displaying contextual tabs based on section selection.
		private bool AcSectionSelected()
		{
			return Selection.ContainsOnly("Section");
		}

		//The rule for displaying contextual tabs based on shape selection.
		private bool AcShapeSelected()
		{
			return Selection.ContainsOnly("Shape");
		}

		//The rule for displaying contextual tabs based on solid selection.
		private bool AcSolidSelected()
		{
			return Selection.ContainsOnly("Solid3d");
		}

		//The rule for displaying contextual tabs based on spline selection.
		private bool AcSplineSelected()
		{
			return Selection.ContainsOnly("Spline");
		}

		//The rule for displaying contextual tabs based on extruded surface selection.
		private bool AcExtrudedSurfaceSelected()
		{
			// The surface rules hand the current Selection to SurfaceRules.Instance, which decides
			// the surface kind; this class only pairs each result with its Rule entry.
			return SurfaceRules.Instance.ExtrudedSurfaceSelected(Selection);
		}

		//The rule for displaying contextual tabs based on loft surface selection.
		private bool AcLoftedSurfaceSelected()
		{
			return SurfaceRules.Instance.LoftedSurfaceSelected(Selection);
		}

		//The rule for displaying contextual tabs based on offset surface selection.
		private bool AcOffsetSurfaceSelected()
		{
			return SurfaceRules.Instance.OffsetSurfaceSelected(Selection);
		}

		//The rule for displaying contextual tabs based on the blend surface selection.
		private bool AcBlendSurfaceSelected()
		{
			return SurfaceRules.Instance.BlendSurfaceSelected(Selection);
		}

		//The rule for displaying contextual tabs based on the patch surface selection.
		private bool AcPatchSurfaceSelected()
		{
			return SurfaceRules.Instance.PatchSurfaceSelected(Selection);
		}

		//The rule for displaying contextual tabs based on the fillet surface selection.
		private bool AcFilletSurfaceSelected()
		{
			return SurfaceRules.Instance.FilletSurfaceSelected(Selection);
		}

		//The rule for displaying contextual tabs based on the network surface selection.
		private bool AcNetworkSurfaceSelected()
		{
			return SurfaceRules.Instance.NetworkSurfaceSelected(Selection);
		}

		//The rule for displaying contextual tabs based on the extend surface selection.
		private bool AcExtendSurfaceSelected()
		{
			return SurfaceRules.Instance.ExtendSurfaceSelected(Selection);
		}

		//The rule for displaying contextual tabs based on the swept surface selection.
		private bool AcSweptSurfaceSelected()
		{
			return SurfaceRules.Instance.SweptSurfaceSelected(Selection);
		}

		//The rule for displaying contextual tabs based on the revolve surface selection.
		private bool AcRevolvedSurfaceSelected()
		{
			return SurfaceRules.Instance.RevolvedSurfaceSelected(Selection);
		}

		//The rule for displaying contextual tabs based on the planar surface selection.
		private bool AcPlanarSurfaceSelected()
		{
			return SurfaceRules.Instance.PlanarSurfaceSelected(Selection);
		}

		//The rule for displaying contextual tabs based on the nurb surface selection.
		private bool AcNurbSurfaceSelected()
		{
			return SurfaceRules.Instance.NurbSurfaceSelected(Selection);
		}

		//The rule for displaying contextual tabs based on the generic surface selection.
		private bool AcGenericSurfaceSelected()
		{
			// Tested after every specific surface kind, and its tabs are added independently of
			// whether any of those matched.
			return SurfaceRules.Instance.GenericSurfaceSelected(Selection);
		}

		//The rule for displaying contextual tabs based on table selection.
		private bool AcTableSelected()
		{
			// Matches a Table-only selection, without regard to any cell sub-selection.
			return Selection.ContainsOnly("Table");
		}

		//The rule for displaying contextual tabs based on table cell selection.
		private bool AcTableCellSelected()
		{
			// Requires exactly one selected item that exposes a HasSubSelection property set to
			// true. Count == 1 comes first, so Selection[0] is never read on an empty selection,
			// and the null check keeps a missing property from throwing.
			return Selection.Count == 1 && Selection[0].GetProperties()["HasSubSelection"] != null &&
				(bool)Selection[0].GetProperties()["HasSubSelection"].GetValue(Selection[0]);
		}

		//The rule for displaying contextual tabs based on test block window.
		private bool AcTestBlockActive()
		{
			// Each of the mode rules here and below tests a single system variable against a fixed
			// number, so their result does not depend on what is selected.
			return (short)SystemVariables["BLOCKTESTWINDOW"].Value == 1;
		}
		//The rule for displaying contextual tabs based on text editor in progress.
		private bool AcTextEditorInProgress()
		{
			return (short)SystemVariables["TEXTEDITOR"].Value == 1;
		}

		//The rule for displaying contextual tabs based on multi-line text selection.
		private bool AcMtextSelected()
		{
			// Multiline text uses the MText string, while single-line text in the next rule uses
			// DBText.
			return Selection.ContainsOnly("MText");
		}

		//The rule for displaying contextual tabs based on text selection.
		private bool AcTextSelected()
		{
			return Selection.ContainsOnly("DBText");
		}

		//The rule for displaying contextual tabs based on trace selection.
		private bool AcTraceSelected()
		{
			return Selection.ContainsOnly("Trace");
		}

		//The rule for displaying contextual tabs based on tolerance selection.
		private bool AcToleranceSelected()
		{
			return Selection.ContainsOnly("Tolerance");
		}

		//The rule for displaying contextual tabs based on viewport selection.
		private bool AcViewportSelected()
		{
			return Selection.ContainsOnly("Viewport");
		}

		//The rule for displaying contextual tabs based on wipeout selection.
		private bool AcWipeoutSelected()
		{
			return Selection.ContainsOnly("Wipeout");
		}

		//The rule for displaying contextual tabs based on xline selection.
		private bool AcXLineSelected()
		{
			return Selection.ContainsOnly("Xline");
		}

		//The rule for displaying contextual tabs based on assoc array editstate.
		private bool AcAssocArrayEditInProgress()
		{
			// ARRAYEDITSTATE equal to 1 gives true; any other value, including 0, gives false.
			return (short)SystemVariables["ARRAYEDITSTATE"].Value == 1;
		}

		//The rule for displaying contextual tabs based on rectangular assoc array selection.
		private bool AcRectangularAssociativeArraySelected()
		{
			// Needs exactly one BlockReference. Its ObjectId property value is passed, together
			// with the array kind string, to Utils.IsAssociativeArrayRibbonContextApplicable,
			// which gives the answer. The path and polar rules below repeat this with Path and
			// Polar, so only the kind string differs.
			return Selection.Count == 1 && Selection.ContainsOnly("BlockReference") &&
				Utils.IsAssociativeArrayRibbonContextApplicable("Rectangular",
				Selection[0].GetProperties()["ObjectId"].GetValue(Selection[0]));
		}

		//The rule for displaying contextual tabs based on path assoc array selection.
		private bool AcPathAssociativeArraySelected()
		{
			return Selection.Count == 1 && Selection.ContainsOnly("BlockReference") &&
				Utils.IsAssociativeArrayRibbonContextApplicable("Path",
				Selection[0].GetProperties()["ObjectId"].GetValue(Selection[0]));
		}

		//The rule for displaying contextual tabs based on polar assoc array selection.
		private bool AcPolarAssociativeArraySelected()
		{
			return Selection.Count == 1 && Selection.ContainsOnly("BlockReference") &&
				Utils.IsAssociativeArrayRibbonContextApplicable("Polar",
				Selection[0].GetProperties()["ObjectId"].GetValue(Selection[0]));
		}

		//The rule for displaying contextual tabs based on rectangular assoc array creation.
		private bool AcRectangularAssociativeArrayCreation()
		{
			// ARRAYCREATION is compared with 1 here, 2 for polar and 3 for path, so at most one of
			// the three creation rules is true at a time. A value of 0 matches none of them.
			return (short)SystemVariables["ARRAYCREATION"].Value == 1;
		}

		//The rule for displaying contextual tabs based on polar assoc array creation.
		private bool AcPolarAssociativeArrayCreation()
		{
			return (short)SystemVariables["ARRAYCREATION"].Value == 2;
		}

		//The rule for displaying contextual tabs based on path assoc array creation.
		private bool AcPathAssociativeArrayCreation()
		{
			return (short)SystemVariables["ARRAYCREATION"].Value == 3;
		}

		//The rule for displaying contextual tabs based on SketchViews editstate
		private bool AcSketchViewsEdit()
		{
			// The null test on TryGetSystemVariable keeps the lookup from running when
			// VIEWSKETCHMODE is not defined; in that case the rule is false.
			return Application.TryGetSystemVariable("VIEWSKETCHMODE") != null && (short)SystemVariables["VIEWSKETCHMODE"].Value == 1;
		}

        //The rule for displaying contextual tabs based on point cloud insert selection.
		private bool AcPointCloudSelected()
		{
			return Selection.ContainsOnly("PointCloud");
		}

        //The rule for displaying contextual tabs based on point cloud insert selection.
		private bool AcPointCloudExSelected()
		{
			return Selection.ContainsOnly("PointCloudEx");
		}

		//The rule for displaying contextual tabs based on Coordination Model block selection.
		private bool AcCoordinationModelSelected()
		{
			// Delegates to a Selection helper instead of a type string, as AcGeoMapImageSelected
			// does below.
			return Selection.ContainsOnlyCoordinationModel();
		}

		private bool AcBlockWithSolidOrSurfaceSelected()
		{
			// Uses the same single-BlockReference gate as the associative array rules, then lets
			// SurfaceRules.Instance decide from the block's ObjectId.
			return Selection.Count == 1 && Selection.ContainsOnly("BlockReference") &&
				SurfaceRules.Instance.BlockWithSolidOrSurfaceSelected(
				Selection[0].GetProperties()["ObjectId"].GetValue(Selection[0]));
		}

		private bool AcLayoutSelected()
		{
			// TILEMODE equal to 0 is not enough on its own: an active MDI document must also
			// exist, so with no open document the rule is false.
			return (short)SystemVariables["TILEMODE"].Value == 0 && null != Autodesk.AutoCAD.ApplicationServices.
				Application.DocumentManager.MdiActiveDocument;
		}

		private bool AcTouchModeEnabled()
		{
			// Both variables must agree. TOUCHMODE 1 with MAXTOUCHES 1 gives false, while
			// MAXTOUCHES of 2 or more gives true.
			return (short)SystemVariables["TOUCHMODE"].Value == 1 && (short)SystemVariables["MAXTOUCHES"].Value >= 2;
		}

		private bool AcGeoCoordSysAssigned()
		{
			// CGEOCS must hold a non-empty name and the GeoData binding must report support. The
			// string test runs first, so IsGeoCsSupported is read only once a name is set.
			return !String.IsNullOrEmpty((string)SystemVariables["CGEOCS"].Value) &&
				Autodesk.AutoCAD.ApplicationServices.Application.UIBindings.GeoData.IsGeoCsSupported;
		}

		private bool AcGeoMapImageSelected()
		{
			return Selection.ContainsOnlyGeoMapImage();
		}

		#endregion

		/// <summary>
		/// Builds the tab list by visiting m_rules from index 0 to 88 in a fixed order, so tabs
		/// appear in the result in rule order. Each block tests ContainsAll before its predicate.
		/// Because &amp;&amp; short-circuits, a rule whose tabs are all already collected is
		/// skipped without querying the selection or system variables.
		/// </summary>
		public System.Collections.Generic.ICollection<String> Evaluate(Rule.TriggerCondition trigger)
		{
			// A new list per call, so nothing from an earlier evaluation carries over.
			List<string> tabs = new List<String>();

			// The indexing happens outside each try, so m_rules must hold at least 89 entries;
			// otherwise Evaluate throws instead of skipping the rule.
			Rule rule = m_rules[0];
			// Each rule sits in its own try with an empty catch. An exception from one predicate,
			// such as a failed cast or a missing property value, drops only that rule, and the
			// remaining rules still run.
			try
			{
				// If an earlier rule already added every tab in rule.Tabs, ContainsAll is true and
				// the predicate is not called. If rule.Tabs is empty, ContainsAll is also true, so
				// such a rule adds nothing.
				if (!ContainsAll(tabs, rule.Tabs) && AcArcSelected())
				{
					// AddRange appends the whole list, including entries already present. Example:
					// after one rule adds [T1, T2], a later true rule with [T2, T3] fails
					// ContainsAll because T3 is missing, which leaves [T1, T2, T2, T3]. A later
					// rule with only [T2] is skipped.
					tabs.AddRange(rule.Tabs);
				}
			}
			catch (Exception ex) { }

			rule = m_rules[1];
			try
			{
				if (!ContainsAll(tabs, rule.Tabs) && AcAttributeDefinitionSelected())
				{
					tabs.AddRange(rule.Tabs);
				}
			}
			catch (Exception ex) { }

			rule = m_rules[2];
			try
			{
				// System-variable rules are interleaved with selection rules; their position
				// affects only where their tabs fall in the result order.
				if (!ContainsAll(tabs, rule.Tabs) && AcBlockEditorInProgress())
				{
					tabs.AddRange(rule.Tabs);
				}
			}
			catch (Exception ex) { }

			rule = m_rules[3];
			try
			{
				if (!ContainsAll(tabs, rule.Tabs) && AcBlockSelected())
				{
					tabs.AddRange(rule.Tabs);
				}
			}
			catch (Exception ex) { }

			rule = m_rules[4];
			try
			{
				if (!ContainsAll(tabs, rule.Tabs) && AcBodySelected())
				{
					tabs.AddRange(rule.Tabs);
				}
			}
			catch (Exception ex) { }

			rule = m_rules[5];
			try
			{
				if (!ContainsAll(tabs, rule.Tabs) && AcCameraSelected())
				{
					tabs.AddRange(rule.Tabs);
				}
			}
			catch (Exception ex) { }

			rule = m_rules[6];
			try
			{
				if (!ContainsAll(tabs, rule.Tabs) && AcCircleSelected())
				{
					tabs.AddRange(rule.Tabs);
				}
			}
			catch (Exception ex) { }

			rule = m_rules[7];
			try
			{
				if (!ContainsAll(tabs, rule.Tabs) && AcAlignedDimensionSelected())
				{
					tabs.AddRange(rule.Tabs);
				}
			}
			catch (Exception ex) { }

			rule = m_rules[8];
			try
			{
				if (!ContainsAll(tabs, rule.Tabs) && Ac3PointAngularDimensionSelected())
				{
					tabs.AddRange(rule.Tabs);
				}
			}
			catch (Exception ex) { }

			rule = m_rules[9];
			try
			{
				if (!ContainsAll(tabs, rule.Tabs) && AcAngularDimensionSelected())
				{
					tabs.AddRange(rule.Tabs);
				}
			}
			catch (Exception ex) { }

			rule = m_rules[10];
			try
			{
				if (!ContainsAll(tabs, rule.Tabs) && AcArcDimensionSelected())
				{
					tabs.AddRange(rule.Tabs);
				}
			}
			catch (Exception ex) { }

			rule = m_rules[11];
			try
			{
				if (!ContainsAll(tabs, rule.Tabs) && AcDiametricDimensionSelected())
				{
					tabs.AddRange(rule.Tabs);
				}
			}
			catch (Exception ex) { }

			rule = m_rules[12];
			try
			{
				if (!ContainsAll(tabs, rule.Tabs) && AcJoggedDimensionSelected())
				{
					tabs.AddRange(rule.Tabs);
				}
			}
			catch (Exception ex) { }

			rule = m_rules[13];
			try
			{
				if (!ContainsAll(tabs, rule.Tabs) && AcRadialDimensionSelected())
				{
					tabs.AddRange(rule.Tabs);
				}
			}
			catch (Exception ex) { }

			rule = m_rules[14];
			try
			{
				if (!ContainsAll(tabs, rule.Tabs) && AcRotatedDimensionSelected())
				{
					tabs.AddRange(rule.Tabs);
				}
			}
			catch (Exception ex) { }
			rule = m_rules[15];
			try
			{
				if (!ContainsAll(tabs, rule.Tabs) && AcDgnUnderlaySelected())
				{
					tabs.AddRange(rule.Tabs);
				}
			}
			catch (Exception ex) { }

			rule = m_rules[16];
			try
			{
				if (!ContainsAll(tabs, rule.Tabs) && AcDwfUnderlaySelected())
				{
					tabs.AddRange(rule.Tabs);
				}
			}
			catch (Exception ex) { }

			rule = m_rules[17];
			try
			{
				if (!ContainsAll(tabs, rule.Tabs) && AcEllipseSelected())
				{
					tabs.AddRange(rule.Tabs);
				}
			}
			catch (Exception ex) { }

			rule = m_rules[18];
			try
			{
				// The xref predicate performs several casts on property values; if any of them
				// throws, this catch turns it into a skipped rule.
				if (!ContainsAll(tabs, rule.Tabs) && AcXrefSelected())
				{
					tabs.AddRange(rule.Tabs);
				}
			}
			catch (Exception ex) { }

			rule = m_rules[19];
			try
			{
				if (!ContainsAll(tabs, rule.Tabs) && AcHelixSelected())
				{
					tabs.AddRange(rule.Tabs);
				}
			}
			catch (Exception ex) { }

			rule = m_rules[20];
			try
			{
				// Runs before the hatch selection rules at indices 22 and 23. Those require
				// HATCHCREATION to be 0 while this one needs 1, so hatch creation and hatch
				// selection never add tabs in the same call.
				if (!ContainsAll(tabs, rule.Tabs) && AcHatchCreation())
				{
					tabs.AddRange(rule.Tabs);
				}
			}
			catch (Exception ex) { }

			rule = m_rules[21];
			try
			{
				if (!ContainsAll(tabs, rule.Tabs) && AcGradientSelected())
				{
					tabs.AddRange(rule.Tabs);
				}
			}
			catch (Exception ex) { }

			rule = m_rules[22];
			try
			{
				if (!ContainsAll(tabs, rule.Tabs) && AcHatchSelected())
				{
					tabs.AddRange(rule.Tabs);
				}
			}
			catch (Exception ex) { }

            rule = m_rules[23];
            try
            {
                // Index 23 pairs with AcHatchSelected_SV; the constructor entry at the same
                // position carries that name.
                if (!ContainsAll(tabs, rule.Tabs) && AcHatchSelected_SV())
                {
                    tabs.AddRange(rule.Tabs);
                }
            }
            catch (Exception ex) { }

			rule = m_rules[24];
			try
			{
				if (!ContainsAll(tabs, rule.Tabs) && AcSolidFillHatchSelected())
				{
					tabs.AddRange(rule.Tabs);
				}
			}
			catch (Exception ex) { }

			rule = m_rules[25];
			try
			{
				if (!ContainsAll(tabs, rule.Tabs) && AcRasterImageSelected())
				{
					tabs.AddRange(rule.Tabs);
				}
			}
			catch (Exception ex) { }

			rule = m_rules[26];
			try
			{
				if (!ContainsAll(tabs, rule.Tabs) && AcLeadersSelected())
				{
					tabs.AddRange(rule.Tabs);
				}
			}
			catch (Exception ex) { }

			rule = m_rules[27];
			try
			{
				if (!ContainsAll(tabs, rule.Tabs) && AcLineSelected())
				{
					tabs.AddRange(rule.Tabs);
				}
			}
			catch (Exception ex) { }

			rule = m_rules[28];
			try
			{
				if (!ContainsAll(tabs, rule.Tabs) && AcPointLightsSelected())
				{
					tabs.AddRange(rule.Tabs);
				}
			}
			catch (Exception ex) { }

			rule = m_rules[29];
			try
			{
				if (!ContainsAll(tabs, rule.Tabs) && AcSpotLightsSelected())
				{
					tabs.AddRange(rule.Tabs);
				}
			}
			catch (Exception ex) { }

			rule = m_rules[30];
			try
			{
				if (!ContainsAll(tabs, rule.Tabs) && AcSmoothMeshSelected())
				{
					tabs.AddRange(rule.Tabs);
				}
			}
			catch (Exception ex) { }

			rule = m_rules[31];
			try
			{
				// Indices 31 and 32 are the complementary mesh subentity rules; when their shared
				// SubDMesh conditions hold, exactly one of them reaches AddRange.
				if (!ContainsAll(tabs, rule.Tabs) && AcSmoothMeshFaceSubentitySelected())
				{
					tabs.AddRange(rule.Tabs);
				}
			}
			catch (Exception ex) { }

			rule = m_rules[32];
			try
			{
				if (!ContainsAll(tabs, rule.Tabs) && AcSmoothMeshCreaseSubentitySelected())
				{
					tabs.AddRange(rule.Tabs);
				}
			}
			catch (Exception ex) { }

			rule = m_rules[33];
			try
			{
				if (!ContainsAll(tabs, rule.Tabs) && AcOneBlockMLeaderSelected())
				{
					tabs.AddRange(rule.Tabs);
				}
			}
			catch (Exception ex) { }

			rule = m_rules[34];
			try
			{
				if (!ContainsAll(tabs, rule.Tabs) && AcOneTextMLeaderSelected())
				{
					tabs.AddRange(rule.Tabs);
				}
			}
			catch (Exception ex) { }

			rule = m_rules[35];
			try
			{
				if (!ContainsAll(tabs, rule.Tabs) && AcMInsertBlockSelected())
				{
					tabs.AddRange(rule.Tabs);
				}
			}
			catch (Exception ex) { }

			rule = m_rules[36];
			try
			{
				if (!ContainsAll(tabs, rule.Tabs) && AcPdfUnderlaySelected())
				{
					tabs.AddRange(rule.Tabs);
				}
			}
			catch (Exception ex) { }

			rule = m_rules[37];
			try
			{
				if (!ContainsAll(tabs, rule.Tabs) && AcPolyfaceMeshSelected())
				{
					tabs.AddRange(rule.Tabs);
				}
			}
			catch (Exception ex) { }

			rule = m_rules[38];
			try
			{
				if (!ContainsAll(tabs, rule.Tabs) && AcPolygonMeshSelected())
				{
					tabs.AddRange(rule.Tabs);
				}
			}
			catch (Exception ex) { }

			rule = m_rules[39];
			try
			{
				if (!ContainsAll(tabs, rule.Tabs) && AcPointSelected())
				{
					tabs.AddRange(rule.Tabs);
				}
			}
			catch (Exception ex) { }

			rule = m_rules[40];
			try
			{
				if (!ContainsAll(tabs, rule.Tabs) && AcPolylineSelected())
				{
					tabs.AddRange(rule.Tabs);
				}
			}
			catch (Exception ex) { }

			rule = m_rules[41];
			try
			{
				if (!ContainsAll(tabs, rule.Tabs) && Ac3DPolylineSelected())
				{
					tabs.AddRange(rule.Tabs);
				}
			}
			catch (Exception ex) { }

			rule = m_rules[42];
			try
			{
				if (!ContainsAll(tabs, rule.Tabs) && AcRaySelected())
				{
					tabs.AddRange(rule.Tabs);
				}
			}
			catch (Exception ex) { }

			rule = m_rules[43];
			try
			{
				// Reference editing depends only on system variables, not on the selection.
				if (!ContainsAll(tabs, rule.Tabs) && AcRefEditInProgress())
				{
					tabs.AddRange(rule.Tabs);
				}
			}
			catch (Exception ex) { }

			rule = m_rules[44];
			try
			{
				if (!ContainsAll(tabs, rule.Tabs) && AcRegionSelected())
				{
					tabs.AddRange(rule.Tabs);
				}
			}
			catch (Exception ex) { }

			rule = m_rules[45];
			try
			{
				if (!ContainsAll(tabs, rule.Tabs) && AcSectionSelected())
				{
					tabs.AddRange(rule.Tabs);
				}
			}
			catch (Exception ex) { }

			rule = m_rules[46];
			try
			{
				if (!ContainsAll(tabs, rule.Tabs) && AcShapeSelected())
				{
					tabs.AddRange(rule.Tabs);
				}
			}
			catch (Exception ex) { }

			rule = m_rules[47];
			try
			{
				if (!ContainsAll(tabs, rule.Tabs) && AcSolidSelected())
				{
					tabs.AddRange(rule.Tabs);
				}
			}
			catch (Exception ex) { }

			rule = m_rules[48];
			try
			{
				if (!ContainsAll(tabs, rule.Tabs) && AcSplineSelected())
				{
					tabs.AddRange(rule.Tabs);
				}
			}
			catch (Exception ex) { }

			rule = m_rules[49];
			try
			{
				// Indices 49 through 61 are the surface rules, each asking SurfaceRules.Instance
				// about the same selection.
				if (!ContainsAll(tabs, rule.Tabs) && AcExtrudedSurfaceSelected())
				{
					tabs.AddRange(rule.Tabs);
				}
			}
			catch (Exception ex) { }

			rule = m_rules[50];
			try
			{
				if (!ContainsAll(tabs, rule.Tabs) && AcLoftedSurfaceSelected())
				{
					tabs.AddRange(rule.Tabs);
				}
			}
			catch (Exception ex) { }

			rule = m_rules[51];
			try
			{
				if (!ContainsAll(tabs, rule.Tabs) && AcOffsetSurfaceSelected())
				{
					tabs.AddRange(rule.Tabs);
				}
			}
			catch (Exception ex) { }

			rule = m_rules[52];
			try
			{
				if (!ContainsAll(tabs, rule.Tabs) && AcBlendSurfaceSelected())
				{
					tabs.AddRange(rule.Tabs);
				}
			}
			catch (Exception ex) { }

			rule = m_rules[53];
			try
			{
				if (!ContainsAll(tabs, rule.Tabs) && AcPatchSurfaceSelected())
				{
					tabs.AddRange(rule.Tabs);
				}
			}
			catch (Exception ex) { }

			rule = m_rules[54];
			try
			{
				if (!ContainsAll(tabs, rule.Tabs) && AcFilletSurfaceSelected())
				{
					tabs.AddRange(rule.Tabs);
				}
			}
			catch (Exception ex) { }

			rule = m_rules[55];
			try
			{
				if (!ContainsAll(tabs, rule.Tabs) && AcNetworkSurfaceSelected())
				{
					tabs.AddRange(rule.Tabs);
				}
			}
			catch (Exception ex) { }

			rule = m_rules[56];
			try
			{
				if (!ContainsAll(tabs, rule.Tabs) && AcExtendSurfaceSelected())
				{
					tabs.AddRange(rule.Tabs);
				}
			}
			catch (Exception ex) { }

			rule = m_rules[57];
			try
			{
				if (!ContainsAll(tabs, rule.Tabs) && AcSweptSurfaceSelected())
				{
					tabs.AddRange(rule.Tabs);
				}
			}
			catch (Exception ex) { }

			rule = m_rules[58];
			try
			{
				if (!ContainsAll(tabs, rule.Tabs) && AcRevolvedSurfaceSelected())
				{
					tabs.AddRange(rule.Tabs);
				}
			}
			catch (Exception ex) { }

			rule = m_rules[59];
			try
			{
				if (!ContainsAll(tabs, rule.Tabs) && AcPlanarSurfaceSelected())
				{
					tabs.AddRange(rule.Tabs);
				}
			}
			catch (Exception ex) { }

			rule = m_rules[60];
			try
			{
				if (!ContainsAll(tabs, rule.Tabs) && AcNurbSurfaceSelected())
				{
					tabs.AddRange(rule.Tabs);
				}
			}
			catch (Exception ex) { }

			rule = m_rules[61];
			try
			{
				if (!ContainsAll(tabs, rule.Tabs) && AcGenericSurfaceSelected())
				{
					tabs.AddRange(rule.Tabs);
				}
			}
			catch (Exception ex) { }

			rule = m_rules[62];
			try
			{
				if (!ContainsAll(tabs, rule.Tabs) && AcTableSelected())
				{
					tabs.AddRange(rule.Tabs);
				}
			}
			catch (Exception ex) { }

			rule = m_rules[63];
			try
			{
				// The table cell rule follows the table rule and is tested independently of that
				// rule's result.
				if (!ContainsAll(tabs, rule.Tabs) && AcTableCellSelected())
				{
					tabs.AddRange(rule.Tabs);
				}
			}
			catch (Exception ex) { }

			rule = m_rules[64];
			try
			{
				if (!ContainsAll(tabs, rule.Tabs) && AcTestBlockActive())
				{
					tabs.AddRange(rule.Tabs);
				}
			}
			catch (Exception ex) { }

			rule = m_rules[65];
			try
			{
				if (!ContainsAll(tabs, rule.Tabs) && AcTextEditorInProgress())
				{
					tabs.AddRange(rule.Tabs);
				}
			}
			catch (Exception ex) { }

			rule = m_rules[66];
			try
			{
				if (!ContainsAll(tabs, rule.Tabs) && AcMtextSelected())
				{
					tabs.AddRange(rule.Tabs);
				}
			}
			catch (Exception ex) { }

			rule = m_rules[67];
			try
			{
				if (!ContainsAll(tabs, rule.Tabs) && AcTextSelected())
				{
					tabs.AddRange(rule.Tabs);
				}
			}
			catch (Exception ex) { }

			rule = m_rules[68];
			try
			{
				if (!ContainsAll(tabs, rule.Tabs) && AcTraceSelected())
				{
					tabs.AddRange(rule.Tabs);
				}
			}
			catch (Exception ex) { }

			rule = m_rules[69];
			try
			{
				if (!ContainsAll(tabs, rule.Tabs) && AcToleranceSelected())
				{
					tabs.AddRange(rule.Tabs);
				}
			}
			catch (Exception ex) { }

			rule = m_rules[70];
			try
			{
				if (!ContainsAll(tabs, rule.Tabs) && AcViewportSelected())
				{
					tabs.AddRange(rule.Tabs);
				}
			}
			catch (Exception ex) { }

			rule = m_rules[71];
			try
			{
				if (!ContainsAll(tabs, rule.Tabs) && AcWipeoutSelected())
				{
					tabs.AddRange(rule.Tabs);
				}
			}
			catch (Exception ex) { }

			rule = m_rules[72];
			try
			{
				if (!ContainsAll(tabs, rule.Tabs) && AcXLineSelected())
				{
					tabs.AddRange(rule.Tabs);
				}
			}
			catch (Exception ex) { }
			rule = m_rules[73];
			try
			{
				// Index 73 reads only ARRAYEDITSTATE; the selection-based array rules at 74 to 76
				// are tested independently of it.
				if (!ContainsAll(tabs, rule.Tabs) && AcAssocArrayEditInProgress())
				{
					tabs.AddRange(rule.Tabs);
				}
			}
			catch (Exception ex) { }

			rule = m_rules[74];
			try
			{
				if (!ContainsAll(tabs, rule.Tabs) && AcRectangularAssociativeArraySelected())
				{
					tabs.AddRange(rule.Tabs);
				}
			}
			catch (Exception ex) { }

			rule = m_rules[75];
			try
			{
				if (!ContainsAll(tabs, rule.Tabs) && AcPathAssociativeArraySelected())
				{
					tabs.AddRange(rule.Tabs);
				}
			}
			catch (Exception ex) { }

			rule = m_rules[76];
			try
			{
				if (!ContainsAll(tabs, rule.Tabs) && AcPolarAssociativeArraySelected())
				{
					tabs.AddRange(rule.Tabs);
				}
			}
			catch (Exception ex) { }

			rule = m_rules[77];
			try
			{
				// Indices 77 to 79 compare ARRAYCREATION against 1, 2 and 3 respectively, so at
				// most one of these three blocks adds tabs.
				if (!ContainsAll(tabs, rule.Tabs) && AcRectangularAssociativeArrayCreation())
				{
					tabs.AddRange(rule.Tabs);
				}
			}
			catch (Exception ex) { }

			rule = m_rules[78];
			try
			{
				if (!ContainsAll(tabs, rule.Tabs) && AcPolarAssociativeArrayCreation())
				{
					tabs.AddRange(rule.Tabs);
				}
			}
			catch (Exception ex) { }

			rule = m_rules[79];
			try
			{
				if (!ContainsAll(tabs, rule.Tabs) && AcPathAssociativeArrayCreation())
				{
					tabs.AddRange(rule.Tabs);
				}
			}
			catch (Exception ex) { }

			rule = m_rules[80];
			try
			{
				// Sketch views editing and reference editing at index 43 exclude each other
				// through their VIEWSKETCHMODE tests.
				if (!ContainsAll(tabs, rule.Tabs) && AcSketchViewsEdit())
				{
					tabs.AddRange(rule.Tabs);
				}
			}
			catch (Exception ex) { }

			rule = m_rules[81];
			try
			{
				if (!ContainsAll(tabs, rule.Tabs) && AcPointCloudSelected())
				{
					tabs.AddRange(rule.Tabs);
				}
			}
			catch (Exception ex) { }

			rule = m_rules[82];
			try
			{
				if (!ContainsAll(tabs, rule.Tabs) && AcPointCloudExSelected())
				{
					tabs.AddRange(rule.Tabs);
				}
			}
			catch (Exception ex) { }

			rule = m_rules[83];
			try
			{
				if (!ContainsAll(tabs, rule.Tabs) && AcCoordinationModelSelected())
				{
					tabs.AddRange(rule.Tabs);
				}
			}
			catch (Exception ex) { }

			rule = m_rules[84];
			try
			{
				// Index 84 uses the same BlockReference gate as 74 to 76 but asks SurfaceRules
				// instead of Utils.
				if (!ContainsAll(tabs, rule.Tabs) && AcBlockWithSolidOrSurfaceSelected())
				{
					tabs.AddRange(rule.Tabs);
				}
			}
			catch (Exception ex) { }

			rule = m_rules[85];
			try
			{
				// The layout, touch mode and geographic rules at 85 to 87 do not look at the
				// selection.
				if (!ContainsAll(tabs, rule.Tabs) && AcLayoutSelected())
				{
					tabs.AddRange(rule.Tabs);
				}
			}
			catch (Exception ex) { }

			rule = m_rules[86];
			try
			{
				if (!ContainsAll(tabs, rule.Tabs) && AcTouchModeEnabled())
				{
					tabs.AddRange(rule.Tabs);
				}
			}
			catch (Exception ex) { }

			rule = m_rules[87];
			try
			{
				if (!ContainsAll(tabs, rule.Tabs) && AcGeoCoordSysAssigned())
				{
					tabs.AddRange(rule.Tabs);
				}
			}
			catch (Exception ex) { }

			rule = m_rules[88];
			try
			{
				// Last rule; 88 is the final index of the array the constructor builds.
				if (!ContainsAll(tabs, rule.Tabs) && AcGeoMapImageSelected())
				{
					tabs.AddRange(rule.Tabs);
				}
			}
			catch (Exception ex) { }
			// Returns the List itself. Tabs come in rule order, with any repeats that AddRange
			// produced, and the list is empty when no rule matched.
			return tabs;
		}

		#region Constructor
		/// <summary> Instantiates the class with the all the built-in rules. Also sets the default
		/// trigger for when the rules are evaluated.</summary>
		public TabEvaluator()
		{
			// Each entry's first argument names the predicate that Evaluate pairs with it at the
			// same index. The last argument is Selection for the selection-based rules and
			// SystemVariable for the mode rules. Keep this order identical to the blocks in
			// Evaluate: adding a rule means a new predicate, a new entry here and a matching block
			// at the same index in Evaluate.
			m_rules = new Rule[] { 
	new Rule("AcArcSelected", "Arc selected", false, "Green", Rule.TriggerCondition.Selection),
	new Rule("AcAttributeDefinitionSelected", "Attribute selected", false, "Yellow", Rule.TriggerCondition.Selection),
	new Rule("AcBlockEditorInProgress", "Block editor mode", true, "Yellow", Rule.TriggerCondition.SystemVariable),
	new Rule("AcBlockSelected", "Block selected", false, "Yellow", Rule.TriggerCondition.Selection),
	new Rule("AcBodySelected", "Body selected", false, "Green", Rule.TriggerCondition.Selection),
	new Rule("AcCameraSelected", "Camera selected", false, "Green", Rule.TriggerCondition.Selection),
	new Rule("AcCircleSelected", "Circle selected", false, "Green", Rule.TriggerCondition.Selection),
	new Rule("AcAlignedDimensionSelected", "Dimension, Aligned selected", false, "Purple", Rule.TriggerCondition.Selection),
	new Rule("Ac3PointAngularDimensionSelected", "Dimension, 3 Point Angular selected", false, "Purple", Rule.TriggerCondition.Selection),
	new Rule("AcAngularDimensionSelected", "Dimension, Angular selected", false, "Purple", Rule.TriggerCondition.Selection),
	new Rule("AcArcDimensionSelected", "Dimension, Arc selected", false, "Purple", Rule.TriggerCondition.Selection),
	new Rule("AcDiametricDimensionSelected", "Dimension, Diametric selected", false, "Purple", Rule.TriggerCondition.Selection),
	new Rule("AcJoggedDimensionSelected", "Dimension, Jogged selected", false, "Purple", Rule.TriggerCondition.Selection),
	new Rule("AcRadialDimensionSelected", "Dimension, Radial selected", false, "Purple", Rule.TriggerCondition.Selection),
	new Rule("AcRotatedDimensionSelected", "Dimension, Rotated selected", false, "Purple", Rule.TriggerCondition.Selection),            
	new Rule("AcDgnUnderlaySelected", "DGN Underlay selected", false, "Cyan", Rule.TriggerCondition.Selection),
	new Rule("AcDwfUnderlaySelected", "DWF Underlay selected", false, "Cyan", Rule.TriggerCondition.Selection),
	new Rule("AcEllipseSelected", "Ellipse selected", false, "Green", Rule.TriggerCondition.Selection),
	new Rule("AcXrefSelected", "External Reference selected", false, "Cyan", Rule.TriggerCondition.Selection),
	new Rule("AcHelixSelected", "Helix selected", false, "Green", Rule.TriggerCondition.Selection),            
	new Rule("AcHatchCreation", "Hatch creation", true, "Blue", Rule.TriggerCondition.SystemVariable),
	new Rule("AcGradientSelected", "Gradient selected", false, "Purple", Rule.TriggerCondition.Selection),
	new Rule("AcHatchSelected", "Hatch selected", false, "Purple", Rule.TriggerCondition.Selection),
    new Rule("AcHatchSelected_SV", "Hatch of Section View selected", false, "Purple", Rule.TriggerCondition.Selection),
	new Rule("AcSolidFillHatchSelected", "Hatch - Solid Fill selected", false, "Purple", Rule.TriggerCondition.Selection),
	new Rule("AcRasterImageSelected", "Image selected", false, "Cyan", Rule.TriggerCondition.Selection),
	new Rule("AcLeadersSelected", "Leader selected", false, "Purple", Rule.TriggerCondition.Selection),            
	new Rule("AcLineSelected", "Line selected", false, "Green", Rule.TriggerCondition.Selection),
	new Rule("AcPointLightsSelected", "Lights - Point selected", false, "Green", Rule.TriggerCondition.Selection),
	new Rule("AcSpotLightsSelected", "Lights - Spot selected", false, "Green", Rule.TriggerCondition.Selection),            
	new Rule("AcSmoothMeshSelected", "Mesh (smooth) selected", false, "Green", Rule.TriggerCondition.Selection),
	new Rule("AcSmoothMeshFaceSubentitySelected", "Mesh Subentity with Faces (smooth) selected", false, "Green", Rule.TriggerCondition.Selection),
	new Rule("AcSmoothMeshCreaseSubentitySelected", "Mesh Subentity without Faces (smooth) selected", false, "Green", Rule.TriggerCondition.Selection),            
	new Rule("AcOneBlockMLeaderSelected", "Multileader - Block selected", false, "Purple", Rule.TriggerCondition.Selection),
	new Rule("AcOneTextMLeaderSelected", "Multileader - Text selected", false, "Purple", Rule.TriggerCondition.Selection),
	new Rule("AcMInsertBlockSelected", "Multiple Insert Block selected", false, "Green", Rule.TriggerCondition.Selection),            
	new Rule("AcPdfUnderlaySelected", "PDF Underlay selected", false, "Cyan", Rule.TriggerCondition.Selection),
	new Rule("AcPolyfaceMeshSelected", "Polyface Mesh selected", false, "Green", Rule.TriggerCondition.Selection),
	new Rule("AcPolygonMeshSelected", "Polygon Mesh selected", false, "Green", Rule.TriggerCondition.Selection),
	new Rule("AcPointSelected", "Point selected", false, "Green", Rule.TriggerCondition.Selection),
	new Rule("AcPolylineSelected", "Polyline selected", false, "Green", Rule.TriggerCondition.Selection),
	new Rule("Ac3DPolylineSelected", "Polyline (3D) selected", false, "Green", Rule.TriggerCondition.Selection),
	new Rule("AcRaySelected", "Ray selected", false, "Green", Rule.TriggerCondition.Selection),            
	new Rule("AcRefEditInProgress", "Reference editing mode", true, "Cyan", Rule.TriggerCondition.SystemVariable),
	new Rule("AcRegionSelected", "Region selected", false, "Green", Rule.TriggerCondition.Selection),
	new Rule("AcSectionSelected", "Section selected", false, "Green", Rule.TriggerCondition.Selection),
	new Rule("AcShapeSelected", "Shape selected", false, "Green", Rule.TriggerCondition.Selection),
	new Rule("AcSolidSelected", "Solid selected", false, "Green", Rule.TriggerCondition.Selection),
	new Rule("AcSplineSelected", "Spline selected", false, "Green", Rule.TriggerCondition.Selection),
	new Rule("AcExtrudedSurfaceSelected", "Surface (Extrusion) selected", false, "Green", Rule.TriggerCondition.Selection),
	new Rule("AcLoftedSurfaceSelected", "Surface (Loft) selected", false, "Green", Rule.TriggerCondition.Selection),
	new Rule("AcOffsetSurfaceSelected", "Surface (Offset) selected", false, "Green", Rule.TriggerCondition.Selection),
	new Rule("AcBlendSurfaceSelected", "Surface (Blend) selected", false, "Green", Rule.TriggerCondition.Selection),
	new Rule("AcPatchSurfaceSelected", "Surface (Patch) selected", false, "Green", Rule.TriggerCondition.Selection),
	new Rule("AcFilletSurfaceSelected", "Surface (Fillet) selected", false, "Green", Rule.TriggerCondition.Selection),
	new Rule("AcNetworkSurfaceSelected", "Surface (Network) selected", false, "Green", Rule.TriggerCondition.Selection),
	new Rule("AcExtendSurfaceSelected", "Surface (Extend) selected", false, "Green", Rule.TriggerCondition.Selection),
	new Rule("AcSweptSurfaceSelected", "Surface (Sweep) selected", false, "Green", Rule.TriggerCondition.Selection),
	new Rule("AcRevolvedSurfaceSelected", "Surface (Revolve) selected", false, "Green", Rule.TriggerCondition.Selection),
	new Rule("AcPlanarSurfaceSelected", "Surface (Planar) selected", false, "Green", Rule.TriggerCondition.Selection),
	new Rule("AcNurbSurfaceSelected", "Surface (Nurb) selected", false, "Green", Rule.TriggerCondition.Selection),
	new Rule("AcGenericSurfaceSelected", "Surface selected", false, "Green", Rule.TriggerCondition.Selection),            
	new Rule("AcTableSelected", "Table selected", false, "Purple", Rule.TriggerCondition.Selection),
	new Rule("AcTableCellSelected", "Table cell(s) selected", true, "Purple", Rule.TriggerCondition.Selection),
	new Rule("AcTestBlockActive", "Test Block mode", true, "Yellow", Rule.TriggerCondition.SystemVariable),
	new Rule("AcTextEditorInProgress", "Text Editor in progress", true, "Blue", Rule.TriggerCondition.SystemVariable),
	new Rule("AcMtextSelected", "Text, Multiline selected", false, "Purple", Rule.TriggerCondition.Selection),
	new Rule("AcTextSelected", "Text, Single Line selected", false, "Purple", Rule.TriggerCondition.Selection),
	new Rule("AcTraceSelected", "Trace selected", false, "Green", Rule.TriggerCondition.Selection),
	new Rule("AcToleranceSelected", "Tolerance selected", false, "Purple", Rule.TriggerCondition.Selection),
	new Rule("AcViewportSelected", "Viewport selected", false, "Purple", Rule.TriggerCondition.Selection),
	new Rule("AcWipeoutSelected", "Wipeout selected", false, "Green", Rule.TriggerCondition.Selection),
	new Rule("AcXLineSelected", "Xline selected", false, "Green", Rule.TriggerCondition.Selection),            
	new Rule("AcAssocArrayEditInProgress", "AssocArray editing state", true, "Yellow", Rule.TriggerCondition.SystemVariable),
	new Rule("AcRectangularAssociativeArraySelected", "Rectangular Associative Array Selected", false, "Green", Rule.TriggerCondition.Selection),
	new Rule("AcPathAssociativeArraySelected", "Path Associative Array Selected", false, "Green", Rule.TriggerCondition.Selection),
	new Rule("AcPolarAssociativeArraySelected", "Polar Associative Array Selected", false, "Green", Rule.TriggerCondition.Selection),
	new Rule("AcRectangularAssociativeArrayCreation", "Rectangular Associative Array Creation", true, "Green", Rule.TriggerCondition.SystemVariable),
	new Rule("AcPolarAssociativeArrayCreation", "Polar Associative Array Creation", true, "Green", Rule.TriggerCondition.SystemVariable),
	new Rule("AcPathAssociativeArrayCreation", "Path Associative Array Creation", true, "Green", Rule.TriggerCondition.SystemVariable),
	new Rule("AcSketchViewsEdit", "Sketch Views Edit", true, "Blue", Rule.TriggerCondition.SystemVariable),
	new Rule("AcPointCloudSelected", "Point Cloud selected", false, "Green", Rule.TriggerCondition.Selection),
	new Rule("AcPointCloudExSelected", "Point Cloud Extension Selected", false, "Green", Rule.TriggerCondition.Selection),
    new Rule("AcCoordinationModelSelected", "Coordination Model Selected", false, "Green", Rule.TriggerCondition.Selection),
	new Rule("AcBlockWithSolidOrSurfaceSelected", "Block With Solid Or Surface Selected", false, "Green", Rule.TriggerCondition.Selection),
	new Rule( "AcLayoutSelected", "Layout Selected", true, "Blue", Rule.TriggerCondition.SystemVariable),
	new Rule( "AcTouchModeEnabled", "Touch Mode Enabled", true, "Blue", Rule.TriggerCondition.SystemVariable),
	new Rule( "AcGeoCoordSysAssigned", "Geo Coordinate System Assigned", true, "Blue", Rule.TriggerCondition.SystemVariable),
	new Rule("AcGeoMapImageSelected", "Map Image selected", true, "Cyan", Rule.TriggerCondition.Selection)
};
		}
		#endregion
        #region Implementation
        /// <summary>
        /// Fetched from Application.UIBindings on every access; the class keeps no reference of its
        /// own, so each predicate reads the binding as it is when called.
        /// </summary>
        private Selection Selection { get { return Application.UIBindings.Collections.Selection; } }
        private CommandStack ActiveCommands { get { return Application.UIBindings.ActiveCommands; } }
        /// <summary>
        /// Indexed by variable name. The Value read from it is unboxed to short or cast to string
        /// by the predicates, and a mismatched boxed type throws inside Evaluate's try blocks.
        /// </summary>
        private ILookup<SystemVariable> SystemVariables { get { return Application.UIBindings.SystemVariables; } }
        #endregion

        /// <summary>
        /// Exposes the rule array itself, in the same order Evaluate uses for its indices.
        /// </summary>
        public IEnumerable<Rule> Rules { get { return m_rules; } }
    }
}
