using UnityEngine;

public class BotAISpawner : MonoBehaviour
{
    [SerializeField]
    private GameObject _prefab;

    [SerializeField]
    private int _numberBots = 60;

    void Awake()
    {       
        // Grid spans x from -17.5 to +17.5 around the spawner, so with 5-unit steps each row holds
        // 8 bots before wrapping.
        Vector3 startPosition = transform.position + new Vector3(-17.5f, 0, 0);
        for (int i = 0; i < _numberBots; i++)
        {
            // Instantiate bots on grid
            GameObject bot = Instantiate(_prefab);
            // Jitter is added to the running position, not to a fresh grid cell, so offsets
            // accumulate across bots within each row and column.
            startPosition += new Vector3(Random.Range(-2.5f, 2.5f), 0, Random.Range(-2.5f, 2.5f));
            bot.transform.position = startPosition;
            // Add AI and tie up NavMeshAgent to a dummy for relative movement
            GameObject dummyObject = new GameObject();
            dummyObject.transform.position = startPosition;
            dummyObject.AddComponent<UnityEngine.AI.NavMeshAgent>();
            bot.AddComponent<BotAI>().Init(dummyObject.GetComponent<UnityEngine.AI.NavMeshAgent>());
            // Change positions to grid steps
            startPosition.x += 5.0f;
            // Reset z and x when hit bounds
            if (startPosition.x > transform.position.x + 17.5f)
            {
                startPosition.x = transform.position.x - 17.5f;
                startPosition.z += 5f;
            }
            // After z passes +17.5 it restarts at the spawner's z, not at the first row's z, so
            // later bots overlap earlier rows.
            if (startPosition.z > transform.position.z + 17.5f)
            {
                startPosition.z = transform.position.z;
            }
        }
    }
}
