using System;
using System.Collections.Generic;

namespace Autodesk.AutoCAD.Ribbon
{
	//What the ribbon host asks of a tab evaluator.
	public interface ITabEvaluator
	{
		ICollection<String> Evaluate(Rule.TriggerCondition trigger);
		IEnumerable<Rule> Rules { get; }
	}
}
