using System.Collections.Generic;
using UnityEngine;
public class DisplayManager : MonoBehaviour
{
    void Awake()
    {
        var display = new List<DisplayInfo>();

        // 현재 연결된 모니터 불러오기
        Screen.GetDisplayLayout(display);
        if (display.Count > 0)
        {
            // position : 이동할 모니터의 위치를 설정해줍니다.
            Vector2Int position = new Vector2Int(0, 0);

            //Screen.MoveMainWindowTo()에 이동할 모니터의 Display값을 전달해줍니다.
            // 참고 : 모니터의 전달 방법은 다양하다.
            // 1. 모니터 순서를 돌면서(display[0], display[1]) 전달
            // 2. display[0](메인 모니터) 가 아닌 경우(display[1] 부터 끝 까지) 순회하면서 전달
            // 3. 현재 모니터가 아닌 다른 모니터가 있다면 전달(display[현재 모니터 + 1] 또는 display[다른 모니터])
            DisplayInfo info = display[display.Count - 1];

            // 인덱스를 이용해 직접 값 전달도 가능하다(잘못된 인덱스는 Screen.Width/Screen.Height를 넘는다면 오류가 납니다.)

            // 현재 모니터의 위치가 1920x1080 이고 모니터의 비율이 2560x1440라면
            position.x = Screen.width;
            // y값을 0 이상으로 입력하면 하단이 잘린 채로 출력됩니다.
            // y값을 0 이하로 입력하면 상단이 잘린 채로 출력됩니다.
            position.y = 0;


            Screen.MoveMainWindowTo(ref info, position);
        }
    }
}
