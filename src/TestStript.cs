using Battle;
using Managers;
using UnityEngine;
using UnityEngine.AI;

class TestStript : Singleton<TestStript>
{
    bool isTrue=false;
    public void Test()
    {

        Vector3 pos = new Vector3(0, 0, 0);

        int areaMask = 1 << NavMesh.GetAreaFromName("Walkable");
        NavMeshHit hit;
        if (UnityEngine.AI.NavMesh.SamplePosition(pos, out hit, 0.1f, areaMask)) {
            Vector3 a = hit.position;
        }
    }
    /// <summary>
    /// Returns the Level of the first grading whose star range contains stars. When none matches,
    /// it returns the Level of the last grading. Gradings must not be empty, or g stays null.
    /// </summary>
    private int getGradLevel(int stars)
    {
        GradingDefine g = null;
        for (int i = 0; i < DataManager.Instance.Gradings.Count; ++i)
        {
            g = DataManager.Instance.Gradings[i];

            if (g.MinStars <= stars && g.MaxStars >= stars)
            {
                return g.Level;
            }
        }
        return g.Level;
    }
}
