/*
 * Lazily builds and caches one behavior-tree node per BehaviorNodeType in a static dictionary.
 * GetNode returns the cached object when the type was requested before; otherwise a switch creates
 * either a single leaf node or a composite tree of selectors, sequences and leaves, stores it and
 * returns it. Every caller asking for the same type therefore gets the same instance. Composite
 * trees create their own child instances, so the RunSkill inside kDefaultMonster is a different
 * object from the one cached under kRunSkill.
 */
using TorsaLio.BehaviorTree;
using System.Collections.Generic;

namespace TorsaLio
{
	public static class BehaviorNodeManager
	{
		/// <summary>
		/// Keyed by node type; entries are only ever added, never removed, so each built tree stays
		/// for the rest of the run.
		/// </summary>
		private static Dictionary<BehaviorNodeType, BaseNode> _nodes = new Dictionary<BehaviorNodeType, BaseNode>();

		public static BaseNode GetNode(BehaviorNodeType type)
		{
			// Cache hit: the stored node, possibly null, is returned without rebuilding.
			if (_nodes.ContainsKey(type))
			{
				return _nodes[type];
			}
			// A type matched by no case leaves result null, and that null is still cached below,
			// so later calls for it also return null.
			BaseNode result = null;
			switch (type)
			{
			case BehaviorNodeType.kIdle:
				result = new Idle();
				break;
			case BehaviorNodeType.kMoveToPosition:
				result = new MoveToPosition();
				break;
			case BehaviorNodeType.kPlayAnimation:
				result = new PlayAnimation();
				break;
			case BehaviorNodeType.kDeath:
				result = new Death();
				break;
			case BehaviorNodeType.kSelfDestruction:
				result = new SelfDestruction();
				break;
			case BehaviorNodeType.kStun:
				result = new Stun();
				break;
			case BehaviorNodeType.kTransStun:
				result = new TransStun();
				break;
			case BehaviorNodeType.kBeHit:
				result = new BeHit();
				break;
			case BehaviorNodeType.kKnockBack:
				result = new KnockBack();
				break;
			case BehaviorNodeType.kKnockdown:
				result = new Knockdown();
				break;
			case BehaviorNodeType.kUpper:
				result = new Upper();
				break;
			case BehaviorNodeType.kAirHit:
				result = new AirHit();
				break;
			case BehaviorNodeType.kAppear:
				result = new Appear();
				break;
			case BehaviorNodeType.kDisappear:
				result = new Disappear();
				break;
			// Same chain as the attack sequence of kDefaultMonster but with FixedChase in place of
			// Chase, and with no stun branch or Wandering fallback around it.
			case BehaviorNodeType.kFixedObject:
			{
				Sequence fixedSequence = new Sequence();
				fixedSequence.AddNode(new ChangePhase());
				fixedSequence.AddNode(new FindTarget());
				fixedSequence.AddNode(new SelectSkill());
				fixedSequence.AddNode(new FixedChase());
				fixedSequence.AddNode(new RunSkill());
				fixedSequence.AddNode(new Breather());
				result = fixedSequence;
				break;
			}
			case BehaviorNodeType.kRunSkill:
				result = new RunSkill();
				break;
			case BehaviorNodeType.kChangePhase:
				result = new ChangePhase();
				break;
			case BehaviorNodeType.kRemotePhase:
				result = new RemotePhase();
				break;
			case BehaviorNodeType.kFindTarget:
				result = new FindTarget();
				break;
			case BehaviorNodeType.kRemoteChase:
				result = new RemoteChase();
				break;
			case BehaviorNodeType.kDelay:
				result = new Delay();
				break;
			case BehaviorNodeType.kWandering:
				result = new Wandering();
				break;
			case BehaviorNodeType.kMotionCancel:
				result = new MotionCancel();
				break;
			case BehaviorNodeType.kStunTrap:
				result = new StunSkill();
				break;
			case BehaviorNodeType.kDefaultMonster:
			{
				// Three options under a MemSelector: the stun pair of IsStun then NStun, the
				// phase-target-skill-chase-attack-breather sequence, and Wandering as the last
				// choice.
				MemSelector monsterSelector = new MemSelector();
				SingleSequence stunSequence = new SingleSequence();
				stunSequence.AddNode(new IsStun());
				stunSequence.AddNode(new NStun());
				monsterSelector.AddNode(stunSequence);
				Sequence attackSequence = new Sequence();
				attackSequence.AddNode(new ChangePhase());
				attackSequence.AddNode(new FindTarget());
				attackSequence.AddNode(new SelectSkill());
				attackSequence.AddNode(new Chase());
				attackSequence.AddNode(new RunSkill());
				attackSequence.AddNode(new Breather());
				monsterSelector.AddNode(attackSequence);
				monsterSelector.AddNode(new Wandering());
				result = monsterSelector;
				break;
			}
			case BehaviorNodeType.kServant:
				result = new MovePat();
				break;
			case BehaviorNodeType.kHero:
			{
				// Unlike the monster trees this root is a plain Selector, and manual control is
				// grouped into its own Selector placed ahead of AutoIdle and the automatic tree.
				Selector heroSelector = new Selector();
				Selector controlSelector = new Selector();
				SingleSequence stunSequence = new SingleSequence();
				stunSequence.AddNode(new IsStun());
				stunSequence.AddNode(new NStun());
				controlSelector.AddNode(stunSequence);
				Sequence skillSequence = new Sequence();
				// IsSkillCast is wrapped in an Inverter and placed first in the skill branch, so
				// the casting state is checked before HasSkillEvent and RunSkill.
				Inverter notCasting = new Inverter();
				notCasting.AddNode(new IsSkillCast());
				skillSequence.AddNode(notCasting);
				skillSequence.AddNode(new HasSkillEvent());
				skillSequence.AddNode(new RunSkill());
				controlSelector.AddNode(skillSequence);
				Sequence moveSequence = new Sequence();
				moveSequence.AddNode(new HasMoveEvent());
				moveSequence.AddNode(new MoveControl());
				controlSelector.AddNode(moveSequence);
				heroSelector.AddNode(controlSelector);
				heroSelector.AddNode(new AutoIdle());
				// Recursive call: kAuto is built and cached first, and that same instance serves
				// both as the hero's last fallback and as what later kAuto requests receive; since
				// kAuto is added before kHero, the Add below meets no duplicate key.
				heroSelector.AddNode(GetNode(BehaviorNodeType.kAuto));
				result = heroSelector;
				break;
			}
			case BehaviorNodeType.kRemoteControl:
				result = new RemoteControl();
				break;
			case BehaviorNodeType.kRemoteMoveControl:
				result = new RemoteMoveControl();
				break;
			case BehaviorNodeType.kRemoteMonsterMoveControl:
				result = new RemoteMonsterMoveControl();
				break;
			case BehaviorNodeType.kRemoteAI:
				result = new RemoteAI();
				break;
			case BehaviorNodeType.kRemoteMonorith:
				result = new RemoteMonorith();
				break;
			case BehaviorNodeType.kAuto:
			{
				// Hero variant of the default monster tree: Hero-prefixed target, skill and chase
				// nodes, no ChangePhase or Breather, and HeroWandering as fallback.
				MemSelector autoSelector = new MemSelector();
				SingleSequence stunSequence = new SingleSequence();
				stunSequence.AddNode(new IsStun());
				stunSequence.AddNode(new NStun());
				autoSelector.AddNode(stunSequence);
				Sequence attackSequence = new Sequence();
				attackSequence.AddNode(new HeroFindTarget());
				attackSequence.AddNode(new HeroSelectSkill());
				attackSequence.AddNode(new HeroChase());
				attackSequence.AddNode(new RunSkill());
				autoSelector.AddNode(attackSequence);
				autoSelector.AddNode(new HeroWandering());
				result = autoSelector;
				break;
			}
			case BehaviorNodeType.kBlank:
				result = new Blank();
				break;
			case BehaviorNodeType.kPvp:
			{
				// No stun branch here; PvpFindTarget chooses the target while skill selection and
				// chasing reuse the Hero nodes, with generic Wandering as fallback.
				MemSelector pvpSelector = new MemSelector();
				Sequence attackSequence = new Sequence();
				attackSequence.AddNode(new PvpFindTarget());
				attackSequence.AddNode(new HeroSelectSkill());
				attackSequence.AddNode(new HeroChase());
				attackSequence.AddNode(new RunSkill());
				pvpSelector.AddNode(attackSequence);
				pvpSelector.AddNode(new Wandering());
				result = pvpSelector;
				break;
			}
			case BehaviorNodeType.kHeroNormalAttack:
				result = new HeroNormalAttack();
				break;
			case BehaviorNodeType.kHeroSkillAttack:
				result = new HeroSkillAttack();
				break;
			case BehaviorNodeType.kKnightPrepareForDefense:
				result = new KnightPrepareForDefense();
				break;
			case BehaviorNodeType.kGunnerTheCulling:
				result = new GunnerTheCulling();
				break;
			case BehaviorNodeType.kMonsterNormalAttack:
				result = new MonsterNormalAttack();
				break;
			case BehaviorNodeType.kAraqueenDeathfulDrop:
				result = new AraqueenDeathfulDrop();
				break;
			case BehaviorNodeType.kMonsterMonorithAttack:
				result = new MonsterMonorithAttack();
				break;
			case BehaviorNodeType.kFriendly:
			{
				// Same shape as kAuto, with Player-prefixed nodes for target, skill, chase and
				// wandering.
				MemSelector friendlySelector = new MemSelector();
				SingleSequence stunSequence = new SingleSequence();
				stunSequence.AddNode(new IsStun());
				stunSequence.AddNode(new NStun());
				friendlySelector.AddNode(stunSequence);
				Sequence attackSequence = new Sequence();
				attackSequence.AddNode(new PlayerFindTarget());
				attackSequence.AddNode(new PlayerSelectSkill());
				attackSequence.AddNode(new PlayerChase());
				attackSequence.AddNode(new RunSkill());
				friendlySelector.AddNode(attackSequence);
				friendlySelector.AddNode(new PlayerWandering());
				result = friendlySelector;
				break;
			}
			case BehaviorNodeType.kDirection:
				result = new Direction();
				break;
			case BehaviorNodeType.kDestroyer:
			{
				// Like kDefaultMonster minus the stun branch, with FindTower taking the place of
				// FindTarget.
				MemSelector destroyerSelector = new MemSelector();
				Sequence attackSequence = new Sequence();
				attackSequence.AddNode(new ChangePhase());
				attackSequence.AddNode(new FindTower());
				attackSequence.AddNode(new SelectSkill());
				attackSequence.AddNode(new Chase());
				attackSequence.AddNode(new RunSkill());
				attackSequence.AddNode(new Breather());
				destroyerSelector.AddNode(attackSequence);
				destroyerSelector.AddNode(new Wandering());
				result = destroyerSelector;
				break;
			}
			case BehaviorNodeType.kFixedChase:
				result = new FixedChase();
				break;
			}
			// Dictionary.Add throws on an existing key; the ContainsKey check above keeps each
			// type from being added twice.
			_nodes.Add(type, result);
			return result;
		}
	}
}
