/*
 * Filters player input while one particular skill input is awaited.
 */
using coregame.engine.ctx;
using coregame.engine.skill;

namespace coregame.engine.input
{
    public class InputManager
    {
        private SkillType _waitSkillInput;

        
        public InputManager()
        {
        }

        public bool ShouldSkipInput(PlayerInput input)
        {
            // True when a skill is awaited and the input is for a different skill type or for
            // none.
            return _waitSkillInput != SkillType.None && input.SkillType != _waitSkillInput;
        }
    }
}
