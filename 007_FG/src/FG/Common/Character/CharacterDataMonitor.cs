using System.Security.Cryptography;

namespace FG.Common.Character
{
    public class CharacterDataMonitor
    {
        /// <summary>
        /// Expected hash of the movement data, compared as the hyphenated hex string that
        /// BitConverter produces.
        /// </summary>
        private const string ReferenceCheckSum =
            "54-49-A9-34-A1-53-C4-0B-FC-6F-20-DD-6E-90-07-D4-CB-2A-46-0E-3F-F9-D2-EF-79-E6-52-E6-A5-12-63-96-47-D1-75-6B-F3-80-FC-60-A8-F2-40-10-2D-17-AA-67-A3-B6-5C-05-32-55-B4-2F-E9-F5-98-D6-E7-84-F9-2D";

        private static SHA512 shaM = new SHA512Managed();

        public const float RunCharacterControllerDataCheckEvery = 5;

        private float _timeToRunNextCharacterControllerDataCheck = 0;

        public static bool DebugOnly_DisableChecks = false;
        
        /// <summary>
        /// Multiplier bounds for the check interval. With a 5 s base, checks run every 4 to 6 s.
        /// </summary>
        public static readonly UnityEngine.Vector2 CheckRandomness = new UnityEngine.Vector2(0.8f, 1.2f);

        public float TimeToRunNextCheck => _timeToRunNextCharacterControllerDataCheck;

        /// <summary>
        /// Run the CharacterControllerData Check if necessary
        /// </summary>
        /// <returns>true if the check succeeded</returns>
        public bool UpdateCheck(FallGuysCharacterController character)
        {
            // This static flag bypasses every check and reports success.
            if (DebugOnly_DisableChecks)
                return true;

            // The first call always checks, because the next check time starts at 0.
            if (UnityEngine.Time.realtimeSinceStartup > _timeToRunNextCharacterControllerDataCheck)
                return CheckCharacterControllerData(character);
            else
                return true;
        }
        
        /// <summary>
        /// Check the CharacterControllerData (sets the next run)
        /// </summary>
        /// <returns>true if the check succeeded</returns>
        private bool CheckCharacterControllerData(FallGuysCharacterController character)
        {
            // This can happen since we don't guarantee call order between this and MotionControllerManager.Update()
            if (character == null)
            {
                // A missing character counts as a pass, and the next check time is not advanced.
                return true;
            }

            CharacterControllerData data = character.Data;
            string concatDataAsString = GenerateCharacterControllerDataChecksum(data);
 
            // check if ref is still valid
            bool success = concatDataAsString.Equals(ReferenceCheckSum);
     
            // Randomize the time for the next check in [CheckBaseTime*0.8f,CheckBaseTime*1.2f]
            float randomRange = UnityEngine.Random.Range(CheckRandomness.x, CheckRandomness.y);
            float randomCheckRange = randomRange * RunCharacterControllerDataCheckEvery;
            _timeToRunNextCharacterControllerDataCheck = UnityEngine.Time.realtimeSinceStartup + randomCheckRange; // set the next check
            return success;
        }
        
        private static byte[] _dataBuffer = null; 

		//WARN: This Methods needs to stay the same an is importnant for the anticheat in this class!
		public static string GenerateCharacterControllerDataChecksum(CharacterControllerData data)
		{
			// The order and set of fields decide the hash. Adding, removing or reordering any
			// field changes it and makes the reference fail.
			float[] dataAsFloats = new[] {
				data.normalMaxSpeed,
                data.getUpMaxSpeed,
                data.rollingMaxSpeed,
                data.rollingInAirMaxSpeed,
                data.grabbingMaxSpeed,
                data.grabbingAttemptMaxSpeed,
                data.carryMaxSpeed,
                
                data.normalTurnSpeed,
                data.aerialTurnSpeed,
                data.diveTurnSpeed,
                data.rollingTurnSpeed,
                data.rollingInAirTurnSpeed,
                data.grabbingTurnSpeed,
                data.grabbingAttemptTurnSpeed,
                data.grabbedTurnSpeed,

                data.maxSlopeIncline,
                data.gravityScale,
                data.jumpForce.y, // force in z would be 0 since currently these calculations are only in 2D
                
                data.diveAngleInDegrees,            
                data.diveForce,
                data.airDiveForce
			};

            // The static buffer is sized once, from the first array length, and shared by all
            // callers.
            if (_dataBuffer == null)
            {
                _dataBuffer = new byte[sizeof(float) * dataAsFloats.Length];
            }
            
            // BlockCopy takes the raw bytes of the floats, so the hash follows the exact bit
            // patterns. For example, 21 floats give 84 bytes.
            System.Buffer.BlockCopy(dataAsFloats, 0, _dataBuffer, 0, _dataBuffer.Length);
			byte[] hashedBytes = shaM.ComputeHash(_dataBuffer);
			string concatDataAsString = System.BitConverter.ToString(hashedBytes);
			return concatDataAsString;
		}
    }
}
