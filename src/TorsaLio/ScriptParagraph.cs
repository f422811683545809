/*
 * Init must come first, then StartParagraph before each run, after which the owner calls Tick
 * until it returns false. Tick returns false once the buffer is used up or after reading a
 * command. The SetNext, FinishedFadeEffect and SetStopScript calls release only a wait of their
 * own kind.
 */
using UnityEngine;

namespace TorsaLio
{
    // 스크립트 챕터의 한 문단: 문단 버퍼의 명령을 tick 간격으로 실행하고, 대화/튜토리얼/페이드/씬 변경/네트워크/
    // 스크립트 멈춤을 기다리는 동안은 그 끝 알림 (ScriptController.OnEnd...) 이 올 때까지 멈춘다.
    // 명령 번호표는 스크립트 컴파일러의 것이라 여기 없다: 모르는 명령을 만나면 오류를 남기고 문단을 끝낸다.
    public class ScriptParagraph
    {
        ScriptChapter _chapter;
        string _name;
        byte[] _buf;
        int _buf_len;
        int _tick;
        string[] _param_variables;

        int _offset;
        ScriptStep _step;
        float _next_tick_time;

        public void Init(ScriptChapter chapter, string name, byte[] buf, int buf_len, int tick, int[] param)
        {
            _chapter = chapter;
            _name = name;
            _buf = buf;
            _buf_len = buf_len;
            _tick = tick;
            // The slot array holds at least one entry even for an empty param array. Only param's
            // length is used, not its values, and SetParamVariable throws for an index past that
            // length.
            _param_variables = new string[Mathf.Max(1, param.Length)];
        }

        public string GetChapterName()
        {
            return _chapter.chapter_name;
        }

        public void SetParamVariable(int index, string value)
        {
            _param_variables[index] = value;
        }

        public void StartParagraph()
        {
            _offset = 0;
            _step = ScriptStep.kProcess;
            // A next-tick time of zero lets the first Tick act at once.
            _next_tick_time = 0.0f;
        }

        // false: 문단이 끝났다.
        public bool Tick()
        {
            // Returning true while waiting or between ticks means the paragraph is still running.
            // With _tick 250, steps are at least 0.25 s of Time.time apart.
            if (_step != ScriptStep.kProcess || Time.time < _next_tick_time)
            {
                return true;
            }
            _next_tick_time = Time.time + _tick * 0.001f;

            if (_offset >= _buf_len)
            {
                return false;
            }

            int command = ScriptUtill.ReadInt(_buf, ref _offset);
            UnityEngine.Debug.LogError(string.Format("ScriptParagraph {0}.{1}: unknown command {2} at {3}", GetChapterName(), _name, command, _offset - 4));
            // Jumping to the end makes any later Tick return false without reading further.
            _offset = _buf_len;
            return false;
        }

        public void SetNextTalk()
        {
            NextStep(ScriptStep.kWaitTalk);
        }

        public void SetNextTutorial()
        {
            NextStep(ScriptStep.kWaitTutorial);
        }

        public void FinishedFadeEffect()
        {
            NextStep(ScriptStep.kWaitFade);
        }

        public void SetNextChangeScene()
        {
            NextStep(ScriptStep.kWaitChangeScene);
        }

        public void SetNextNet()
        {
            NextStep(ScriptStep.kWaitNet);
        }

        public void SetStopScript()
        {
            NextStep(ScriptStep.kWaitStopScript);
        }

        void NextStep(ScriptStep waiting)
        {
            // A notice resumes only the wait it names: a FinishedFadeEffect while waiting for talk
            // is ignored and the paragraph stays paused.
            if (_step == waiting)
            {
                _step = ScriptStep.kProcess;
            }
        }
    }
}
