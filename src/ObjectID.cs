/*
 * Tags an object with a menu role and answers questions about that role.
 */
using UnityEngine;

public class ObjectID : MonoBehaviour 
{
	/// <summary>
	/// GenericMenuLevel6 to 8 come after Instructions, so their values don't follow the level
	/// numbers: GenericMenuLevel6 is 8 and GenericMenuLevel8 is 10.
	/// </summary>
	public enum IDType { Undefined=0, GenericMenuLevel1, GenericMenuLevel2, GenericMenuLevel3, GenericMenuLevel4, GenericMenuLevel5, OptionsMenu, Instructions, GenericMenuLevel6,GenericMenuLevel7, GenericMenuLevel8};
	public IDType ID = IDType.Undefined;
	
	public IDType	GetIDType() {	return ID;	}	
	public bool		IsOptionsMenu() { return ID == IDType.OptionsMenu; }
	public bool		IsInstructions() { return ID == IDType.Instructions; }
	/// <summary>
	/// True for the options menu and all eight generic levels; Instructions and Undefined are not
	/// menu items.
	/// </summary>
	public bool		IsMenuItem() { return (IsMenuLevel1() || IsMenuLevel2() || IsMenuLevel3() || IsMenuLevel4() ||  IsOptionsMenu() || IsMenuLevel5() || IsMenuLevel6()|| IsMenuLevel7() || IsMenuLevel8()); }
	public bool		IsMenuLevel1() { return ID == IDType.GenericMenuLevel1; }
	public bool 	IsMenuLevel2() { return ID == IDType.GenericMenuLevel2; }
	public bool		IsMenuLevel3() { return ID == IDType.GenericMenuLevel3; }
	public bool		IsMenuLevel4() { return ID == IDType.GenericMenuLevel4; }
	public bool		IsMenuLevel5() { return ID == IDType.GenericMenuLevel5; }
	public bool		IsMenuLevel6() { return ID == IDType.GenericMenuLevel6; }
	public bool		IsMenuLevel7() { return ID == IDType.GenericMenuLevel7; }
	public bool		IsMenuLevel8() { return ID == IDType.GenericMenuLevel8; }
	
	
}
