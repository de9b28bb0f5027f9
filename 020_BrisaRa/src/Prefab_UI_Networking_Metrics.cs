/*
 * Debug readout of network round-trip time and incoming packet count. It is sampled every
 * m_SamplingPeriod seconds, starting after one second. Each RTT sample goes into a ring buffer.
 * Once the buffer has been filled one time, the average of the buffer and the highest RTT seen are
 * shown.
 */
using UnityEngine;
using System.Collections.ObjectModel;
using UnityEngine.UI;
using UnityEngine.Networking;

public class Prefab_UI_Networking_Metrics : MonoBehaviour {
    [SerializeField]
    private float m_SamplingPeriod = 0.5f;
    [SerializeField]
    private int m_SampleSmoothingBufferSize = 5;

    public UnityEngine.UI.Text m_RTT_Text;
    public UnityEngine.UI.Text _PacketsIn;

    float maxRTT = 0.0f;
    int totalSamplesCollected = 0;
    float[] pastRTTs = null;
    int rttIdx = 0;

	void Start () {
        pastRTTs = new float[m_SampleSmoothingBufferSize];
        // GatherStats is called by name, so renaming that method stops the sampling.
        InvokeRepeating("GatherStats", 1, m_SamplingPeriod);
	}

    void GatherStats()
    {
        SampleRTT();

        _PacketsIn.text = "Packets in: " + NetworkManager.activeTransport.GetIncomingPacketCountForAllHosts();
    }

    void SampleRTT()
    {
        float RTT = 0f;

        // As server, the RTT of the first non-null connection is used. As client, the first
        // client's RTT is used. Both are converted from milliseconds to seconds, so 120 ms becomes
        // 0.12.
        if (NetworkServer.active)
        {
            ReadOnlyCollection<NetworkConnection> allConnections = NetworkServer.connections;
            for (int i = 0; i < allConnections.Count; i++)
            {
                NetworkConnection conn = allConnections[i];
                if (conn != null)
                {
                    byte error;
                    int rttMs = NetworkManager.activeTransport.GetCurrentRTT(conn.hostId, conn.connectionId, out error);
                    RTT = 0.001f * rttMs;
                    break;
                }
            }
        }
        else if (NetworkClient.active)
        {
            NetworkClient client = NetworkClient.allClients[0];

            RTT = 0.001f * client.GetRTT();
        }
        else
            return; // Not connected
         
        maxRTT = Mathf.Max(maxRTT, RTT);
        pastRTTs[rttIdx] = RTT;
        // The index wraps around, so the oldest sample is overwritten.
        rttIdx = (rttIdx + 1) % pastRTTs.Length;
        totalSamplesCollected++;

        // With the default buffer of 5, nothing is shown until the fifth sample, and after that
        // the average covers the last five samples.
        if (totalSamplesCollected >= pastRTTs.Length)
        {
            // We've sampled enough data.  Calculate the running average
            float avg = 0.0f;
            for (int i = 0; i < pastRTTs.Length; i++)
            {
                avg += pastRTTs[i];
            }

            avg /= pastRTTs.Length;

            // The text is refreshed when the average differs from the newest sample or when that
            // sample is the maximum.
            if (avg != RTT || maxRTT == RTT)
                m_RTT_Text.text = string.Format("RTT: {0:0.000}s  (Max: {1:0.000}s)", avg, maxRTT);
        }
    }
}
