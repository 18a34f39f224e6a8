/*
 * Holds a token type, Monkey by default, and a map selector reference.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TokenMover : MonoBehaviour {
	public enum TokenType
	{
		Monkey,
		Sandy,
		Piglet,
		Canoe
	}
	
	public TokenType Token = TokenType.Monkey;
	public MapSelector selector = null;
}
