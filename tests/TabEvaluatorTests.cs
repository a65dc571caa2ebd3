using System.Collections.Generic;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.GraphicsInterface;
using Autodesk.AutoCAD.Ribbon;
using Xunit;

//The stand-in's state is static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	//Drives TabEvaluator as the ribbon does: each rule has one tab, named by its id.
	public class TabEvaluatorTests
	{
		//The class the mesh subentities name as their parent.
		private class SubDMesh
		{
		}

		/// <summary>
		/// Replaced in TabOfTwoFiringRulesComesBackOnce, so that test's rules carry different tabs.
		/// </summary>
		private ITabEvaluator m_evaluator = new TabEvaluator();

		public TabEvaluatorTests()
		{
			Application.Reset();
			foreach (Rule rule in m_evaluator.Rules)
				rule.Tabs.Add(rule.Id);
		}

		/// <summary>
		/// Replaces the whole selection, so each call sees just the objects passed. A call with no
		/// objects checks tabs driven by system variables and host state.
		/// </summary>
		private ICollection<string> Evaluate(params DBObject[] selected)
		{
			Application.UIBindings.Collections.Selection.Clear();
			Application.UIBindings.Collections.Selection.AddRange(selected);
			return m_evaluator.Evaluate(Rule.TriggerCondition.Selection);
		}

		private static DBObject Insert(DBObject block)
		{
			return new DBObject("BlockReference") { ["BlockTableRecord"] = block };
		}

		[Fact]
		public void SelectionByClass()
		{
			// An arc mixed with a line gives no tab, so every selected object has to be of the
			// rule's class.
			Assert.Equal(new[] { "AcArcSelected" }, Evaluate(new DBObject("Arc"), new DBObject("Arc")));
			Assert.Empty(Evaluate(new DBObject("Arc"), new DBObject("Line")));
		}

		[Fact]
		public void SelectionByValues()
		{
			Assert.Equal(new[] { "AcBlockSelected" }, Evaluate(new DBObject("BlockReference") { ["ClassName"] = "" }));
			DBObject xref = Insert(new DBObject("BlockTableRecord") { ["IsFromExternalReference"] = true });
			// IsFromExternalReference is set on the block and IsComparedReference on the insert;
			// AcXrefSelected is expected with them placed this way.
			xref["IsComparedReference"] = false;
			Assert.Equal(new[] { "AcXrefSelected" }, Evaluate(xref));
		}

		[Fact]
		public void Surfaces()
		{
			Assert.Equal(new[] { "AcLoftedSurfaceSelected" }, Evaluate(new DBObject("LoftedSurface")));
		}

		[Fact]
		public void ArraysAndBlocksWithSolids()
		{
			// The stub's IsAssociativeArrayRibbonContextApplicable reads ArrayType and compares it
			// with the kind it is given, so Polar picks the polar array tab.
			Assert.Equal(new[] { "AcPolarAssociativeArraySelected" }, Evaluate(new DBObject("BlockReference") { ["ArrayType"] = "Polar" }));
			Assert.Equal(new[] { "AcBlockWithSolidOrSurfaceSelected" },
				Evaluate(Insert(new DBObject("BlockTableRecord") { new DBObject("Line"), new DBObject("Solid3d") })));
			// The block's entities are enumerated: a Solid3d beside a Line fires the rule, while a
			// Line alone gives no tab.
			Assert.Empty(Evaluate(Insert(new DBObject("BlockTableRecord") { new DBObject("Line") })));
		}

		[Fact]
		public void EditorModes()
		{
			Application.SetSystemVariable("TEXTEDITOR", (short)1);
			Assert.Equal(new[] { "AcTextEditorInProgress" }, Evaluate());
		}

		[Fact]
		public void TabOfTwoFiringRulesComesBackOnce()
		{
			// A new evaluator replaces the one the constructor set up. Only its arc and
			// text-editor rules get a tab, and both tabs are named Shared.
			m_evaluator = new TabEvaluator();
			foreach (Rule rule in m_evaluator.Rules)
				if (rule.Id == "AcArcSelected" || rule.Id == "AcTextEditorInProgress")
					rule.Tabs.Add("Shared");
			Application.SetSystemVariable("TEXTEDITOR", (short)1);
			// Both rules fire, for the arc and for the running text editor, yet Shared is expected
			// just once.
			Assert.Equal(new[] { "Shared" }, Evaluate(new DBObject("Arc")));
		}

		[Fact]
		public void LightsByLightType()
		{
			Assert.Equal(new[] { "AcPointLightsSelected" }, Evaluate(new DBObject("Lights") { ["LightType"] = DrawableType.PointLight }));
			Assert.Equal(new[] { "AcSpotLightsSelected" }, Evaluate(new DBObject("Lights") { ["LightType"] = DrawableType.SpotLight }));
		}

		[Fact]
		public void MultileadersByContentType()
		{
			Assert.Equal(new[] { "AcOneBlockMLeaderSelected" }, Evaluate(new DBObject("MLeader") { ["ContentType"] = ContentType.BlockContent }));
			Assert.Equal(new[] { "AcOneTextMLeaderSelected" }, Evaluate(new DBObject("MLeader") { ["ContentType"] = ContentType.MTextContent }));
		}

		[Fact]
		public void MeshFacesAgainstCreases()
		{
			// Both subentities name SubDMesh as their parent. A face anywhere in the selection
			// gives the face tab; edges alone give the crease tab.
			DBObject face = new DBObject("FaceSubEntity") { ["ParentType"] = typeof(SubDMesh) };
			DBObject edge = new DBObject("EdgeSubEntity") { ["ParentType"] = typeof(SubDMesh) };
			Assert.Equal(new[] { "AcSmoothMeshFaceSubentitySelected" }, Evaluate(face, edge));
			Assert.Equal(new[] { "AcSmoothMeshCreaseSubentitySelected" }, Evaluate(edge));
		}

		[Fact]
		public void TableCells()
		{
			// With HasSubSelection true, the cell tab is expected after the table tab, and
			// Assert.Equal checks that order.
			Assert.Equal(new[] { "AcTableSelected", "AcTableCellSelected" }, Evaluate(new DBObject("Table") { ["HasSubSelection"] = true }));
			Assert.Equal(new[] { "AcTableSelected" }, Evaluate(new DBObject("Table") { ["HasSubSelection"] = false }));
		}

		[Fact]
		public void HatchAgainstSectionViewHatch()
		{
			DBObject sectionViewHatch = new DBObject("Hatch") { ["IsSectionViewHatch"] = true };
			Assert.Equal(new[] { "AcHatchSelected" }, Evaluate(new DBObject("Hatch")));
			Assert.Equal(new[] { "AcHatchSelected_SV" }, Evaluate(sectionViewHatch));
			// Once HATCHCREATION is 1, the creation tab is expected in place of both the plain and
			// the section view hatch tabs.
			Application.SetSystemVariable("HATCHCREATION", (short)1);
			Assert.Equal(new[] { "AcHatchCreation" }, Evaluate(new DBObject("Hatch")));
			Assert.Equal(new[] { "AcHatchCreation" }, Evaluate(sectionViewHatch));
		}

		[Fact]
		public void ReferenceEditingHeldBackWhileSketching()
		{
			Application.SetSystemVariable("REFEDITNAME", "Door");
			Assert.Equal(new[] { "AcRefEditInProgress" }, Evaluate());
			// VIEWSKETCHMODE is not among the variables Reset sets, so it exists only from this
			// line on. At 1 it gives the sketch tab instead of the reference editing tab.
			Application.SetSystemVariable("VIEWSKETCHMODE", (short)1);
			Assert.Equal(new[] { "AcSketchViewsEdit" }, Evaluate());
		}

		[Fact]
		public void LayoutNeedsPaperSpaceAndADocument()
		{
			// TILEMODE 0 alone gives nothing, because Reset leaves MdiActiveDocument null.
			Application.SetSystemVariable("TILEMODE", (short)0);
			Assert.Empty(Evaluate());
			Application.DocumentManager.MdiActiveDocument = new Document();
			Assert.Equal(new[] { "AcLayoutSelected" }, Evaluate());
			Application.SetSystemVariable("TILEMODE", (short)1);
			Assert.Empty(Evaluate());
		}

		[Fact]
		public void TouchModeNeedsTwoTouches()
		{
			// Reset sets TOUCHMODE to 1, so here MAXTOUCHES alone decides the result: 1 gives no
			// tab and 2 gives the touch tab.
			Application.SetSystemVariable("MAXTOUCHES", (short)1);
			Assert.Empty(Evaluate());
			Application.SetSystemVariable("MAXTOUCHES", (short)2);
			Assert.Equal(new[] { "AcTouchModeEnabled" }, Evaluate());
		}

		[Fact]
		public void GeoCoordinateSystemNeedsSupport()
		{
			// A non-empty CGEOCS gives no tab while IsGeoCsSupported keeps its default of false.
			Application.SetSystemVariable("CGEOCS", "CA83-IIF");
			Assert.Empty(Evaluate());
			Application.UIBindings.GeoData.IsGeoCsSupported = true;
			Assert.Equal(new[] { "AcGeoCoordSysAssigned" }, Evaluate());
		}

		[Fact]
		public void ThrowingRuleIsSkipped()
		{
			// BLOCKEDITOR holds a string rather than a short, and the Lights object has no
			// LightType value. The expected result shows that the rules reading these give no tab
			// and do not stop the text editor rule.
			Application.SetSystemVariable("BLOCKEDITOR", "on");
			Application.SetSystemVariable("TEXTEDITOR", (short)1);
			Assert.Equal(new[] { "AcTextEditorInProgress" }, Evaluate(new DBObject("Lights")));
		}
	}
}
