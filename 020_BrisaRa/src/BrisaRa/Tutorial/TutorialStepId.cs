/*
 * Holds a serialized id that tutorial steps and prompt views read to identify themselves, plus
 * string constants for the known step ids.
 */
using UnityEngine;

namespace BrisaRa.Tutorial
{
	public class TutorialStepId : MonoBehaviour
	{
		public const string MoveStepId = "move_prompt";
		public const string JumpStepId = "jump_prompt";
		public const string DiveStepId = "dive_prompt";
		public const string GrabStepId = "grab_prompt";
		public const string CameraStepId = "camera_prompt";
		public const string JumpStepA = "jump_stepA";
		public const string JumpStepB = "jump_stepB";
		public const string WellDonwStep = "well_done_step";

		[SerializeField]
		private string _id;

		public string Id
		{
			get => _id;
		}
	}
}
