using UnityEngine;
using static Example.Kit;

namespace Example
{
    public static class LevelScene
    {
        public static void Build(string name)
        {
            Scenes.Managers();
            Camera("Main Camera", new Vector3(0f, 30f, 0f), new Vector3(90f, 0f, 0f));
            EventSystem();
        }
    }
}
