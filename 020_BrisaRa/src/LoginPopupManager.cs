/*
 * An empty singleton class that adds no members beyond what Singleton provides.
 */
using BrisaRa;
using MIVAREX.Utility;

public class LoginPopupManager : Singleton<LoginPopupManager>
{
}
