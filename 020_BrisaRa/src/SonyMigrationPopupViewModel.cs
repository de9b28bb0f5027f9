/*
 * Declares a screen view model with no members of its own; its behaviour comes entirely from
 * ScreenViewModel.
 */
using TMPro;
using MIVAREX.Utility;
using Rennelor.Strings;
using Rennelor.Tools.MVVM;
using BrisaRa.UI.Core;
using UnityEngine;
using UnityEngine.UI;
using System.Security.Cryptography;
using FG.Common;
using Rennelor.Tools;

public class SonyMigrationPopupViewModel : BrisaRa.UI.Core.ScreenViewModel
{
}
