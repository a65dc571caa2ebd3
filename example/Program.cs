using System;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Ribbon;

namespace Example
{
	//Does the ribbon host's part: NAME=VALUE sets a system variable, any other argument selects
	//one more object of that class; prints the tabs that Evaluate returns.
	public static class Program
	{
		public static void Main(string[] args)
		{
			Application.DocumentManager.MdiActiveDocument = new Document();

			ITabEvaluator evaluator = new TabEvaluator();
			foreach (Rule rule in evaluator.Rules)
				rule.Tabs.Add(rule.DisplayName);

			foreach (string arg in args)
			{
				int equals = arg.IndexOf('=');
				short number;
				if (equals < 0)
					Application.UIBindings.Collections.Selection.Add(new DBObject(arg));
				else if (short.TryParse(arg.Substring(equals + 1), out number))
					Application.SetSystemVariable(arg.Substring(0, equals), number);
				else
					Application.SetSystemVariable(arg.Substring(0, equals), arg.Substring(equals + 1));
			}

			foreach (string tab in evaluator.Evaluate(Rule.TriggerCondition.Selection))
				Console.WriteLine(tab);
		}
	}
}
