using UnityEngine;

// Flight DLL加载测试脚本
public class FlightDllLoad : MonoBehaviour
{
    // 初始化
    void Start()
    {

    }

    // 每帧更新
    void Update()
    {

    }
}
