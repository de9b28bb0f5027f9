/*
 * Active object whose remote-method registration override registers nothing.
 */
using UnityEngine;
using Albenia.Framework;


public class LevelEditorCommonSpeedBump : LevelEditorActiveObjectCommonBase
{
	
	protected override void RegisterRemoteMethods()
	{
		
	}
	
}
