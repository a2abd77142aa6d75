// One prefab per MachineType, at Prefabs/Machines/<member without underscores>. Each holds its
// controller, a static Rigidbody2D, its collider, a SpriteRenderer, an AudioSource, a skeleton
// child, and what its controller's code touches.
using System;
using Spine.Unity;
using UnityEngine;
using static Host.Build;

namespace Host
{
    /// <summary>
    /// Part hands a factory delegate to Engine.RegisterPrefab, so each machine is built by that
    /// delegate rather than while Register runs.
    /// </summary>
    public static class Machines
    {
        /// <summary>
        /// Underscores are dropped from the enum name before it fills PREFAB_MACHINE. For example,
        /// BASE_BALL becomes BASEBALL and BASKET_BALL becomes BASKETBALL, so the two paths stay
        /// distinct. Part names the root object the same way.
        /// </summary>
        public static string PrefabPath(MachineType type) =>
            string.Format(Constant.Resource.PREFAB_MACHINE, type.ToString().Replace("_", string.Empty));

        /// <summary>
        /// Each MachineType here is registered once. BASKET, BUCKET and STATIC share
        /// StaticController, and TNT and TNT_DETONATOR share TntController, told apart by the
        /// tntType that Tnt sets.
        /// </summary>
        public static void Register()
        {
            Part<AquariumController>(MachineType.AQUARIUM, 2, 2);
            // The balloon's pop target is an untriggered child at the centre and holds a link back
            // to its machine.
            Part<BalloonController>(MachineType.BALLOON, 1, 1, (m, go) =>
            {
                GameObject target = Go("popBalloonTarget", go.transform);
                Add<SpriteRenderer>(target);
                Add<PopBalloonTarget>(target).balloonMachine = m;
            });
            Ball<BaseballController>(MachineType.BASE_BALL);
            Part<StaticController>(MachineType.BASKET, 2, 1, (m, go) =>
            {
                // The hoop is a 1.2 by 0.6 trigger 0.3 above the centre. It can take
                // m.skeletonAnimation because Part sets that field before it runs the extra step.
                GameObject hoop = Trigger("basketTarget", go.transform, 0, 0.3f, 1.2f, 0.6f);
                Add<BasketTarget>(hoop).skeletonAnimation = m.skeletonAnimation;
                Add<BasketballCollisionAreaTarget>(hoop);
            });
            Ball<BaseketballController>(MachineType.BASKET_BALL);
            Ball<BowlingballController>(MachineType.BOWLING_BALL);
            // The gloves use Circle, so the GetComponent calls find the root circle and the static
            // body that Part added before this step. The glove itself is a solid 0.4 box 0.3 to
            // the left.
            Part<BoxingGloves>(MachineType.BOXING_GLOVES, 1, 1, (m, go) =>
            {
                m.box2d = go.GetComponent<CircleCollider2D>();
                m.rigidbody = go.GetComponent<Rigidbody2D>();
                GameObject glove = Go("glove", go.transform, -0.3f, 0);
                glove.tag = "BoxingPunch";
                Add<BoxCollider2D>(glove).size = new Vector2(0.4f, 0.4f);
            }, Circle);
            Part<BrickController>(MachineType.BRICK, 2, 1);
            Part<BrickBreakController>(MachineType.BRICK_BREAK, 1, 1, (m, go) => go.tag = "BrickBreak");
            Part<StaticController>(MachineType.BUCKET, 1, 1, (m, go) =>
                Add<BucketTarget>(Trigger("bucketTarget", go.transform, 0, 0.3f, 0.8f, 0.4f)));
            Part<CandleController>(MachineType.CANDLE, 1, 1, (m, go) => Detonator(go));
            // The cannon replaces the default box with the polygon built by the second delegate.
            // Part ignores that delegate's return value and keeps only the component it adds.
            Part<CannonController>(MachineType.CANNON, 2, 1, (m, go) =>
            {
                GameObject bullet = Go("bullet", go.transform, 0.318f, -0.194f);
                bullet.tag = "Bullet";
                Add<CannonBullet>(bullet);
                Add<CircleCollider2D>(bullet).radius = 0.2f;
                m.bullet = Add<Rigidbody2D>(bullet);
                // A kinematic body is not moved by gravity or by contacts, so the bullet stays at
                // its offset until code moves it.
                m.bullet.bodyType = RigidbodyType2D.Kinematic;
                m.line = Add<SkeletonAnimation>(Go("line", go.transform));
                Detonator(go);
            }, go =>
            {
                var body = Add<PolygonCollider2D>(go);
                body.points = new[] { new Vector2(-1, -0.5f), new Vector2(1, 0.5f) };
                return body;
            });
            // The punch is a 0.6 square trigger 0.8 to the right that starts inactive. Its static
            // body lets it stay put, and ClownPunch.parent links it back to the clown.
            Part<ClownController>(MachineType.CLOWN, 1, 2, (m, go) =>
            {
                m.shaft = Shaft(go);
                GameObject punch = Trigger("punch", go.transform, 0.8f, 0, 0.6f, 0.6f);
                punch.tag = "BoxingPunch";
                punch.SetActive(false);
                Add<Rigidbody2D>(punch).bodyType = RigidbodyType2D.Static;
                m.punch = Add<ClownPunch>(punch);
                m.punch.parent = m;
            });
            // Both edges are 3 wide, the same as the conveyor's 3 by 1 box, and sit 0.45 above and
            // below its centre.
            Part<ConveyorController>(MachineType.CONVEYOR, 3, 1, (m, go) =>
            {
                m.shaft = Shaft(go);
                m.topEdge = Edge("topEdge", go.transform, 0.45f);
                m.bottomEdge = Edge("bottomEdge", go.transform, -0.45f);
            });
            Ball<DumbbellController>(MachineType.DUMBBELL, (m, go) => go.tag = "Dumbbell");
            Part<FanController>(MachineType.FAN, 1, 1, (m, go) =>
            {
                Add<Animator>(go);
                m.bullet = Blast(go);
                m.distance_x = 0.5f;
                m.distance_y = 0.5f;
            });
            Part<FireTubeController>(MachineType.FIRE_TUBE, 1, 1, (m, go) => m.bullet = Blast(go));
            // TriggerOnRoot puts a second box on the root itself, a 1 by 2 trigger the same size
            // as the solid box Part gave it. The root thus both blocks and senses.
            Part<FlagController>(MachineType.FLAG, 1, 2, (m, go) => TriggerOnRoot(go, 1, 2));
            Part<FlashlightController>(MachineType.FLASHLIGHT, 1, 1, (m, go) =>
            {
                m.lightAnim = Light(go.transform, "lightAnim", 1.5f);
                // The switch is a 0.4 by 0.2 trigger on the flashlight's top edge.
                GameObject button = Trigger("switch", go.transform, 0, 0.5f, 0.4f, 0.2f);
                Add<SwitchFlashlight>(button).flashlightController = m;
            });
            Part<GearController>(MachineType.GEAR, 1, 1, (m, go) => m.shaft = Shaft(go));
            Part<GeneratorController>(MachineType.GENERATOR, 2, 1, (m, go) =>
            {
                m.shaft = Shaft(go);
                // Both indicators start hidden, 0.5 to either side of the centre.
                m.obj_active1 = Indicator(go, "obj_active1", -0.5f);
                m.obj_active2 = Indicator(go, "obj_active2", 0.5f);
            });
            Part<GroundController>(MachineType.GROUND, 4, 1);
            Part<HookController>(MachineType.HOOK);
            Part<JumpTable>(MachineType.JUMP_TABLE, 2, 1);
            Part<LightBulbController>(MachineType.LIGHT_BULB, 1, 1, (m, go) =>
            {
                m.power = Add<SpriteRenderer>(Go("power", go.transform));
                m.spr_light = Add<SpriteRenderer>(Go("spr_light", go.transform));
                // These sprites are loaded by Resources path each time the factory runs.
                m.power_off = Resources.Load<Sprite>("Images/power-off");
                m.power_on = Resources.Load<Sprite>("Images/power-on");
                m.light_off = Resources.Load<Sprite>("Images/light-off");
                m.light_on = Resources.Load<Sprite>("Images/light-on");
                m.obj_light = Go("obj_light", go.transform);
            });
            Part<LightPowerController>(MachineType.LIGHT_POWER, 1, 1, (m, go) =>
            {
                m.obj_active1 = Indicator(go, "obj_active1", -0.3f);
                m.obj_active2 = Indicator(go, "obj_active2", 0.3f);
            });
            Part<MirrorController>(MachineType.MIRROR, 1, 1, (m, go) =>
            {
                // The beam object serves as both lightFire and lineRen. It also carries the
                // LineRenderer that is handed to its LineMirror.
                m.lightFire = Light(go.transform, "lightFire", 1.5f);
                m.lineRen = m.lightFire;
                Add<LineMirror>(m.lightFire).line = Add<LineRenderer>(m.lightFire);
            });
            Part<MotorController>(MachineType.MOTOR, 1, 1, (m, go) =>
            {
                m.shaft = Shaft(go);
                m.distance_x = 0.5f;
                m.distance_y = 0.5f;
            });
            Part<MouseWheelController>(MachineType.MOUSE_WHEEL, 1, 1, (m, go) =>
            {
                m.shaft = Shaft(go);
                m.speed = 500;
            });
            Part<PinWheel>(MachineType.PIN_WHEEL, 1, 1, (m, go) =>
            {
                m.shaft = Shaft(go);
                m.child = Go("child", go.transform);
                // The pinwheel gets a 1 by 1 trigger on its root, over its solid box of the same
                // size.
                TriggerOnRoot(go, 1, 1);
            });
            Part<PowerOutletController>(MachineType.POWER_OUTLET, 1, 1, (m, go) =>
            {
                m.obj_active1 = Indicator(go, "obj_active1", -0.3f);
                m.obj_active2 = Indicator(go, "obj_active2", 0.3f);
                m.obj_spr = Add<SpriteRenderer>(Go("obj_spr", go.transform));
                m.spr_down = Resources.Load<Sprite>("Images/outlet-down");
                m.spr_up = Resources.Load<Sprite>("Images/outlet-up");
                TriggerOnRoot(go, 1, 2);
            });
            Part<RocketController>(MachineType.ROCKET, 1, 2, (m, go) =>
            {
                go.tag = "Rocket";
                m.line = Add<SkeletonAnimation>(Go("line", go.transform));
                Detonator(go);
            });
            Part<ScissorController>(MachineType.SCISSOR, 1, 1, (m, go) =>
                Add<BladeScissor>(Trigger("blade", go.transform, 0.5f, 0, 0.4f, 0.4f)));
            Part<SeesawController>(MachineType.SEESAW, 3, 1, (m, go) =>
            {
                go.tag = "seesaw";
                m._anim = Add<Animator>(go);
                m.child = Go("child", go.transform);
                Add<SeesawChild>(m.child).parrent = m;
            });
            Part<StaticController>(MachineType.STATIC, 2, 1);
            Part<TargetController>(MachineType.TARGET, 1, 1, (m, go) => TriggerOnRoot(go, 1, 1));
            Ball<TenisController>(MachineType.TENIS);
            // TNT takes only the common set-up from Tnt. Its detonator variant adds a plunger on
            // top.
            Part<TntController>(MachineType.TNT, 1, 1, (m, go) => Tnt(m, go, TntType.TNT));
            Part<TntController>(MachineType.TNT_DETONATOR, 1, 1, (m, go) =>
            {
                Tnt(m, go, TntType.TNT_Detonator);
                GameObject plunger = Go("detonator", go.transform, 0, 0.6f);
                plunger.tag = "Detonator";
                // The plunger has two boxes: a solid 0.4 by 0.2 box that blocks, and a larger 0.6
                // by 0.4 trigger around it that senses.
                Add<BoxCollider2D>(plunger).size = new Vector2(0.4f, 0.2f);
                var sensor = Add<BoxCollider2D>(plunger);
                sensor.size = new Vector2(0.6f, 0.4f);
                sensor.isTrigger = true;
                Add<DetonatorController>(plunger).tntController = m;
            });
            Part<WallController>(MachineType.WALL, 1, 3);
            // The hinge goes on the root, next to the static body Part added.
            Part<WaterBucket>(MachineType.WATER_BUCKET, 1, 1, (m, go) => m.hingeJoint2D = Add<HingeJoint2D>(go));
            Part<WirePulleyController>(MachineType.WIRE_PULLEY);
        }

        /// <summary>
        /// The steps run in a fixed order. First come the controller and its fields, with
        /// rotateAble and flipAble always true. Then come a static body, the collider, the icon, an
        /// AudioSource and the skeleton child, and last the extra step, which can rely on all of
        /// these. Without an override the box matches the title size; CONVEYOR's 3 by 1 gives a 3
        /// by 1 box.
        /// </summary>
        static void Part<T>(MachineType type, int titleX = 1, int titleY = 1, Action<T, GameObject> extra = null, Func<GameObject, Collider2D> collider = null) where T : BaseMachine =>
            Engine.RegisterPrefab(PrefabPath(type), () =>
            {
                GameObject go = Go(type.ToString().Replace("_", string.Empty));
                var machine = Add<T>(go);
                machine.machineType = type;
                machine.titleX = titleX;
                machine.titleY = titleY;
                machine.rotateAble = true;
                machine.flipAble = true;
                Add<Rigidbody2D>(go).bodyType = RigidbodyType2D.Static;
                if (collider != null) collider(go);
                else Add<BoxCollider2D>(go).size = new Vector2(titleX, titleY);
                // The icon path is filled with the enum's integer value, not its name.
                Add<SpriteRenderer>(go).sprite = Resources.Load<Sprite>(string.Format(Constant.Resource.MACHINE_ICON, (int)type));
                Add<AudioSource>(go);
                machine.skeletonAnimation = Add<SkeletonAnimation>(Go("skeleton", go.transform));
                extra?.Invoke(machine, go);
                return go;
            });

        /// <summary>A ball: a circle collider in place of the box, and it collects stars.</summary>
        static void Ball<T>(MachineType type, Action<T, GameObject> extra = null) where T : BaseMachine =>
            Part<T>(type, 1, 1, (m, go) =>
            {
                // Every ball is 1 by 1 with a circle collider. collectStarAble is set before the
                // caller's extra step runs.
                m.collectStarAble = true;
                extra?.Invoke(m, go);
            }, Circle);

        static Collider2D Circle(GameObject go) => Add<CircleCollider2D>(go);

        /// <summary>
        /// The shaft is a child trigger circle of radius 0.3 with a highlight child that holds an
        /// empty SpriteRenderer.
        /// </summary>
        static ShaftController Shaft(GameObject machine)
        {
            GameObject go = Go("Shaft", machine.transform);
            var shaft = Add<ShaftController>(go);
            var collider = Add<CircleCollider2D>(go);
            collider.radius = 0.3f;
            collider.isTrigger = true;
            shaft.highlight = Go("highlight", go.transform);
            Add<SpriteRenderer>(shaft.highlight);
            return shaft;
        }

        static GameObject Trigger(string name, Transform parent, float x, float y, float width, float height)
        {
            GameObject go = Go(name, parent, x, y);
            TriggerOnRoot(go, width, height);
            return go;
        }

        /// <summary>
        /// The trigger box is added to the given object itself, with no new child.
        /// </summary>
        static void TriggerOnRoot(GameObject go, float width, float height)
        {
            var collider = Add<BoxCollider2D>(go);
            collider.size = new Vector2(width, height);
            collider.isTrigger = true;
        }

        static ConveyorEdge Edge(string name, Transform parent, float y)
        {
            GameObject go = Go(name, parent, 0, y);
            // The edges are solid, not triggers.
            Add<BoxCollider2D>(go).size = new Vector2(3, 0.1f);
            return Add<ConveyorEdge>(go);
        }

        /// <summary>The air or fire a fan or fire tube blows, off until it runs.</summary>
        static FireTubeBullet Blast(GameObject machine)
        {
            // The blast is a 1 by 0.6 trigger centred one unit along x. It is deactivated before
            // its body and script are added, and its tag is the Tag_Enum member's name.
            GameObject go = Trigger("bullet", machine.transform, 1, 0, 1, 0.6f);
            go.tag = Tag_Enum.fireTubeBullet.ToString();
            go.SetActive(false);
            MeetsAll(go);
            var bullet = Add<FireTubeBullet>(go);
            bullet.force_x = 300;
            return bullet;
        }

        /// <summary>
        /// A beam of light, off until it is switched on: its object at the part's centre and its
        /// collider out along x, so a flip of its scale sends it the other way.
        /// </summary>
        static GameObject Light(Transform parent, string name, float length)
        {
            // The object stays at the centre and only the box moves out along x. For length 1.5
            // the offset is 0.75 + 0.5 = 1.25, so the box spans x 0.5 to 2.0 and starts at the
            // edge of a 1-wide part.
            GameObject go = Trigger(name, parent, 0, 0, length, 0.3f);
            go.GetComponent<BoxCollider2D>().offset = new Vector2(length / 2 + 0.5f, 0);
            go.tag = Tag_Enum.Light.ToString();
            go.SetActive(false);
            MeetsAll(go);
            return go;
        }

        /// <summary>A kinematic body that also meets the parts that don't move (useFullKinematicContacts).</summary>
        static void MeetsAll(GameObject go)
        {
            // Without useFullKinematicContacts, a kinematic body gets no contacts with the static
            // bodies every machine has.
            var body = Add<Rigidbody2D>(go);
            body.bodyType = RigidbodyType2D.Kinematic;
            body.useFullKinematicContacts = true;
        }

        static GameObject Indicator(GameObject machine, string name, float x)
        {
            // The indicator sits 0.6 above the centre, starts hidden and holds an empty
            // SpriteRenderer.
            GameObject go = Go(name, machine.transform, x, 0.6f);
            Add<SpriteRenderer>(go);
            go.SetActive(false);
            return go;
        }

        /// <summary>A fuse that light, blasts and mirrors set off: they call runMachine on its parent.</summary>
        static void Detonator(GameObject machine)
        {
            // The fuse is a 0.4 square trigger at the part's centre.
            GameObject go = Trigger("detonator", machine.transform, 0, 0, 0.4f, 0.4f);
            go.tag = "Detonator";
        }

        static void Tnt(TntController m, GameObject go, TntType type)
        {
            go.tag = "TNT";
            m.tntType = type;
            m.der = Add<SkeletonAnimation>(Go("der", go.transform));
            m.box = Go("box", go.transform);
            GameObject blast = Go("explosive", go.transform);
            // The explosion area is a trigger circle of radius 2. It stays inactive until
            // something switches it on.
            var area = Add<CircleCollider2D>(blast);
            area.radius = 2;
            area.isTrigger = true;
            MeetsAll(blast);
            Add<ExplosiveController>(blast);
            blast.SetActive(false);
            m.explosive = blast;
            // The tntEx trigger is 1.1 square, slightly larger than the 1 by 1 body, and links
            // back to the controller.
            GameObject fuse = Trigger("tntEx", go.transform, 0, 0, 1.1f, 1.1f);
            Add<TNTex>(fuse).tntController = m;
        }
    }
}
