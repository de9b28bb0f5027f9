/*
 * Attaches to a virus scanner's OnStateChanged in Start and detaches in OnDestroy, receiving every
 * state the scanner reports through OnScannerStateChanged.
 */
using UnityEngine;

namespace Levels.Obstacles
{
    public class SFX_VirusScanner : MonoBehaviour
    {
        [SerializeField] private COMMON_VirusScanner _scanner;
        
        private void Start()
        {
            _scanner.OnStateChanged += OnScannerStateChanged;
        }
        
        private void OnDestroy()
        {
            _scanner.OnStateChanged -= OnScannerStateChanged;
        }

        private void OnScannerStateChanged(COMMON_VirusScanner.VirusScannerState newState)
        {
        }
    }
}
