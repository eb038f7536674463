/// <summary>
/// body of "open_moduld_with_parameter": the module (or action) key and its parameter, e.g. ("module_buy_gems", "BuyGems_3").
/// </summary>
public class OpenModuleWithParameterVO
{
	public string moduleKey;
	public string parameter;

	public OpenModuleWithParameterVO(string moduleKey, string parameter)
	{
		this.moduleKey = moduleKey;
		this.parameter = parameter;
	}
}
