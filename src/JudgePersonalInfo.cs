/*
 * Holds the seven text values ShopController.SetElements reads from a judge model to fill the
 * matching shop labels.
 */
using UnityEngine;

public class JudgePersonalInfo : MonoBehaviour
{
	public string Name;
	public string FirstLineInfo;
	public string FirstLineValue;
	public string SecondLineToGetInfo;
	public string SecondLineInARowInfo;
	public string SecondLineValue;
	public string ThirdLineInfo;
}
