/*
 * Runs the first-launch tutorial and records its completion in ObscuredPrefs. Awake loads the
 * saved flag; Start either begins step 0 through DoTutorial or tells SkillManager the tutorial is
 * already done. DoTutorial shows one child of TutorialChilds, locks key input through UIManager
 * and swaps the step panels for indices 0 to 3. OnCompleteTutorial saves the flag, unlocks input,
 * hides every panel and notifies SkillManager.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;  // PlayerPrefs 대체 내부 멤버.

public class TutorialManager : MonoBehaviour
{
    public static TutorialManager Instance;

    public RectTransform[] TutorialChilds;          // 튜토리얼 패널의 자식들. (튜토리얼 바뀔 때 마다 화면에 비춰짐.)
    public TutorialSteps CurrentSteps;              // 기본 : STEP_1
    [HideInInspector]
    public bool CompleteTutorial;                   // 튜토리얼 완료 여부.
    public RectTransform HideToggleOnTutorial;      // 튜토리얼 도중에 걸리적거리는 버튼들.

    [Header("Tuto _ 1")]
    public RectTransform Tutorial_1_Panel;
    public Text Tutohand_1_Text;

    [Header("Tuto _ 2")]
    public RectTransform Tutorial_2_Panel;

    string[] Tutohand_1_Texts = { "TOUCH AND GET U-GA!", "GOOD JOB! \n GET 2 MORE U-GA", "GREAT! GET 1 MORE U-GA" };
    private string DB_CompleteTutorial = "CompleteTutorial";
    [Header("Tuto _ 3")]
    public RectTransform Tutorial_3_Panel;

    [Header("Tuto _ 4")]
    public RectTransform Tutorial_4_Panel;

    public int CurrentSpawnedCount; // 소환한 횟수.

    private int defaultIndex;

    private void Awake()
    {
        Instance = this;
        // A missing key means the tutorial has never finished, so it runs.
        CompleteTutorial = ObscuredPrefs.HasKey(DB_CompleteTutorial) ? ObscuredPrefs.GetBool(DB_CompleteTutorial) : false;
    }

    // Use this for initialization
    void Start ()
    {
        Init();

        if (!CompleteTutorial) // 튜토리얼 진행.
        {
            DoTutorial(0);
        }
        else // 튜토리얼을 마친 적이 있다면.
        {
            SkillManager.Instance.OnCompleteTutorial();
        }
    }

    private void OnApplicationQuit()
    {
        // Quitting before the end saves the tutorial as complete, so the next launch skips it.
        if (!CompleteTutorial) // 튜토리얼 중간에 끈다면.
        {
            OnCompleteTutorial();
        }
    }

    // 초기화.
    void Init()
    {
        HideToggleOnTutorial.gameObject.SetActive(false);

        Tutorial_1_Panel.gameObject.SetActive(false);
        Tutorial_2_Panel.gameObject.SetActive(false);
        Tutorial_3_Panel.gameObject.SetActive(false);
        Tutorial_4_Panel.gameObject.SetActive(false);
    }

    public void DoTutorial(int index) // 해당하는 튜토리얼 수행.
    {
        // 자식의 자식을 활성화 시킨다.
        for (int i = 0; i < TutorialChilds.Length; i++)
        {
            // Only the child whose position equals index stays active; an index beyond the array
            // hides all of them.
            TutorialChilds[i].gameObject.SetActive(i.Equals(index));
        }

        UIManager.Instance.AntiKeyDown = true;    // 자유롭게 돌아버리기 때문에 강제로 못돌게 고정된다.
        HideToggleOnTutorial.gameObject.SetActive(true);
        switch (index)
        {
            case 0: // STEP_1
                CurrentSpawnedCount = 0;    // 처음은 0번부터 시작.
                SkillManager.Instance.OnStartTutorial(); // 스킬매니저 시작 튜토리얼.
                CurrentSteps = TutorialSteps.STEP_1;
                // With timeScale at 0, scaled-time waits and tweens stand still until step 1 sets
                // it back to 1.
                Time.timeScale = 0.0f;   // 시작하자마자 터치 못하게 건다.
                defaultIndex = 0;
                Tutorial_1_Panel.gameObject.SetActive(true);
                // The first hint text shows at once, so CurrentSpawnedCount becomes 1 and
                // defaultIndex 1 before any player action.
                Tuto_1_OnNextSteps();
                break;

            case 1: // STEP_2
                CurrentSteps = TutorialSteps.STEP_2;
                Time.timeScale = 1.0f;
                Tutorial_1_Panel.gameObject.SetActive(false);
                Tutorial_2_Panel.gameObject.SetActive(true);
                break;

            case 2: // STEP_3
                CurrentSteps = TutorialSteps.STEP_3;
                Tutorial_2_Panel.gameObject.SetActive(false);
                Tutorial_3_Panel.gameObject.SetActive(true);
                break;

            case 3: // STEP_4
                CurrentSteps = TutorialSteps.STEP_4;
                Tutorial_3_Panel.gameObject.SetActive(false);
                Tutorial_4_Panel.gameObject.SetActive(true);
                break;
        }
    }

    public void OnCompleteTutorial() // 튜토리얼 끝냈슴.
    {
        ObscuredPrefs.SetBool(DB_CompleteTutorial, true);
        CompleteTutorial = true;
        UIManager.Instance.AntiKeyDown = false;
        Init();

        HideToggleOnTutorial.gameObject.SetActive(false);
        SkillManager.Instance.OnCompleteTutorial(); // 스킬매니저 완료 튜토리얼.
    }

    // Tutorial - 1.
    public void Tuto_1_OnNextSteps()
    {
        Tutohand_1_Text.text = Tutohand_1_Texts[defaultIndex];
        defaultIndex++;
        CurrentSpawnedCount++;

        // This clamps at the last hint. Calls one, two and three show texts 0, 1 and 2; the third
        // call raises defaultIndex to 3, which is set back to 2. Every further call repeats the
        // last text while CurrentSpawnedCount keeps counting.
        if (defaultIndex > Tutohand_1_Texts.Length - 1)
        {
            defaultIndex = Tutohand_1_Texts.Length - 1;
        }
    }
}
