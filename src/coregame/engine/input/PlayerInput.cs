/*
 * Player inputs as shared instances for moves, skills, Complete and Auto, plus a new instance for
 * each skill purchase. Every input has a short code that is recorded in the move list. FromCode
 * maps a code back to the same shared instance, so CoreEngine can compare inputs by reference. A
 * purchase carries a skill id and a free flag instead of a skill type.
 */
using System;
using coregame.engine.skill;

namespace coregame.engine.input
{
    public class PlayerInput
    {
        public static PlayerInput Left = new PlayerInput("L", SkillType.None);
        public static PlayerInput Right = new PlayerInput("R", SkillType.None);
        public static PlayerInput Up = new PlayerInput("U", SkillType.None);
        /// <summary>
        /// The down move uses the code "B".
        /// </summary>
        public static PlayerInput Down = new PlayerInput("B", SkillType.None);
        
        public static PlayerInput Kidd = new PlayerInput("KI", SkillType.Kidd);
        public static PlayerInput Heal = new PlayerInput("HE", SkillType.Heal);
        public static PlayerInput Napalm = new PlayerInput("NA", SkillType.Napalm);
        public static PlayerInput Barrel = new PlayerInput("BA", SkillType.Barrel);
        public static PlayerInput Armor = new PlayerInput("AR", SkillType.Armor);
        public static PlayerInput Ram = new PlayerInput("RA", SkillType.Ram);
        public static PlayerInput Sniper = new PlayerInput("SN", SkillType.Sniper);
        public static PlayerInput Tripleshot = new PlayerInput("TR", SkillType.Tripleshot);
        public static PlayerInput Shaman = new PlayerInput("SH", SkillType.Shaman);
        public static PlayerInput Doctor = new PlayerInput("DO", SkillType.Doctor);
        public static PlayerInput Axe = new PlayerInput("AX", SkillType.Axe);
        public static PlayerInput Lightning = new PlayerInput("LI", SkillType.Lightning);
        public static PlayerInput Poison = new PlayerInput("PO", SkillType.Poison);

        public static PlayerInput Complete = new PlayerInput("End", SkillType.None);
        /// <summary>
        /// CoreEngine replaces this input with Robo's choice before acting on it.
        /// </summary>
        public static PlayerInput Auto = new PlayerInput("A", SkillType.None);

        /// <summary>
        /// Shared inputs keep IsFree false and BuySkillId 0.
        /// </summary>
        private PlayerInput(String code, SkillType skillType)
        {
            Code = code;
            SkillType = skillType;
        }

        private PlayerInput(bool free, int skillId)
        {
            // The code is "+", the skill id, "x", then F if free or R otherwise, so skill 12
            // bought free gives "+12xF". SkillType keeps its default value.
            Code = "+" + skillId + "x" + (free ? "F" : "R");
            IsFree = free;
            BuySkillId = skillId;
        }

        public static PlayerInput BuySkillInBattle(bool free, int skillId)
        {
            // Each call creates a new instance, so a purchase is never reference-equal to another
            // purchase or to a shared input.
            return new PlayerInput(free, skillId);
        }

        public String Code { get; private set; }
        public SkillType SkillType { get; private set; }
        public bool IsFree { get; private set; }
        public int BuySkillId { get; private set; }

        /// <summary>
        /// Codes are checked in order against the shared inputs, and a match returns the same
        /// instance. Replayed codes therefore pass the reference checks in CoreEngine.
        /// </summary>
        public static PlayerInput FromCode(string code)
        {
            if (code == Left.Code)
            {
                return Left;
            }
            if (code == Right.Code)
            {
                return Right;
            }
            if (code == Up.Code)
            {
                return Up;
            }
            if (code == Down.Code)
            {
                return Down;
            }

            if (code == Kidd.Code)
            {
                return Kidd;
            }
            if (code == Heal.Code)
            {
                return Heal;
            }
            if (code == Napalm.Code)
            {
                return Napalm;
            }
            if (code == Barrel.Code)
            {
                return Barrel;
            }
            if (code == Armor.Code)
            {
                return Armor;
            }
            if (code == Ram.Code)
            {
                return Ram;
            }
            if (code == Sniper.Code)
            {
                return Sniper;
            }
            if (code == Tripleshot.Code)
            {
                return Tripleshot;
            }
            if (code == Shaman.Code)
            {
                return Shaman;
            }
            if (code == Doctor.Code)
            {
                return Doctor;
            }
            if (code == Axe.Code)
            {
                return Axe;
            }
            if (code == Lightning.Code)
            {
                return Lightning;
            }
            if (code == Poison.Code)
            {
                return Poison;
            }

            if (code == Complete.Code)
            {
                return Complete;
            }

            // Parses a purchase code. For "+12xF", indexX is 3, Substring(1, 2) gives 12, and the
            // text after x starts with F, so free is true; anything else after x means not free. A
            // "+" code with no x, or with a non-numeric id, throws.
            if (code.StartsWith("+"))
            {
                int indexX = code.IndexOf("x", StringComparison.Ordinal);
                int skillId = int.Parse(code.Substring(1, indexX - 1));
                bool free = code.Substring(indexX + 1).StartsWith("F");
                return new PlayerInput(free, skillId);
            }

            // Unknown codes throw, including Auto's "A".
            throw new ArgumentOutOfRangeException("Unknown code: " + code);
        }
    }
}
