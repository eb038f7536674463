/*
 * A variant of the evolve-result mediator for foil recasts. It reuses the evolve result view under
 * its own name, module name and card animation module.
 */
using PureMVC.Interfaces;

public class FoilResultMediator : EvolveResultMediator
{
	public new const string NAME = "foil_result_mediator";
	
	public FoilResultMediator(EvolveResultView view) : base(NAME, view)
	{}
	
	public override string GetModuleName()
	{
		return "module_foil_result";
	}
	
	public override string GetAnimModule()
	{
		return "module_foil_card_anim";
	}

	public override void OnModuleSwitchedOut()
	{
		base.OnModuleSwitchedOut();
	}
}
