namespace ObroVik.OE
{
	/// <summary>
	/// Designer of a forms item: as for a toolbar control, the item can be placed only under an
	/// ADXOEAddinModule root.
	/// </summary>
	internal class ADXXOEFormsItemDesigner : ADXOEToolBarControlDesigner
	{
	}
}
