using TMPro;
using MIVAREX.Utility;
using Rennelor.Strings;
using Rennelor.Tools.MVVM;
using BrisaRa.UI.Core;
using UnityEngine;
using Rennelor.Tools.Input;
using UnityEngine.UI;
using System.Security.Cryptography;
using FG.Common.HttpClient;
using Rennelor.Automation.FallGuys.Protocol.Client;
using FG.Common;
using Rennelor.Tools;
using FG.Common.Async;

/// <summary>
/// This screen has no behaviour of its own beyond the base screen view model.
/// </summary>
public class SonyMigrationPopupViewModel : BrisaRa.UI.Core.ScreenViewModel
{
}
