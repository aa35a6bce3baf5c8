using UnityEngine;

/// <summary>
/// Line data for a special crew member: index, type, name and line.
/// </summary>
public class SpecialFisherManMent {

	public int 			character_Index;	//어부 인덱스
	public int			character_Type;		//이벤트/특수어부
	public string 		name = string.Empty;	//이름
	public string		ment = string.Empty;	//대사
	
}
