// Player program standing in for the Unity host: builds the game's scenes (Main, Initial,
// Garage0, Garage1) and prefabs (two vehicles, camera, test world) in code, with blank art.
using System.Collections.Generic;
using GarageCamera;
using GameUI;
using Mechanic;
using UnityEngine;
using IT = InteractionMenu.InteractionType;

namespace Player
{
    public static class Scenes
    {
        static GameObject car, bike, cameraPrefab, testWorld;
        static Material plain, cutOff, bodyPaint;
        static int noCollide;

        public static void Register()
        {
            noCollide = LayerMask.NameToLayer("NoCollide");
            plain = Mat("Plain", "_X/Diffuse");
            cutOff = Mat("Glass", "_X/Diffuse + CutOff");
            bodyPaint = Mat("Paint", "_X/Diffuse");
            car = Host.BuildAsset(() => Vehicle("Car", false));
            bike = Host.BuildAsset(() => Vehicle("Bike", true));
            cameraPrefab = Host.BuildAsset(() => new GameObject("GarageCamera", typeof(Camera)));
            testWorld = Host.BuildAsset(TestWorld);
            // Each scene here is made by its callback, in code, when that name is loaded, whereas
            // Unity's SceneManager.LoadScene opens a scene asset listed in the build settings.
            Host.RegisterScene("Main", BuildMain);
            Host.RegisterScene("Initial", () => new GameObject("TitleBackdrop"));
            Host.RegisterScene("Garage0", () => Garage(0));
            Host.RegisterScene("Garage1", () => Garage(1));
        }

        public static Sprite BlankSprite(string name)
        {
            var s = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
            s.name = name;
            return s;
        }

        static Material Mat(string name, string shader)
        {
            return new Material(Shader.Find(shader)) { name = name };
        }

        static GameObject Obj(string name, Transform parent, Vector3 pos)
        {
            var go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent, false);
            go.transform.localPosition = pos;
            return go;
        }

        // A box of the given size centred on the object, with 8 vertices.
        static GameObject Box(string name, Transform parent, Vector3 pos, Vector3 size, Material mat)
        {
            var go = Obj(name, parent, pos);
            var v = new Vector3[8];
            for (int i = 0; i < 8; i++)
                v[i] = new Vector3(((i & 1) - 0.5f) * size.x, (((i >> 1) & 1) - 0.5f) * size.y, (((i >> 2) & 1) - 0.5f) * size.z);
            var mesh = new Mesh { name = name };
            mesh.vertices = v;
            mesh.triangles = new[] { 0, 2, 1, 1, 2, 3, 4, 5, 6, 5, 7, 6, 0, 1, 4, 1, 5, 4, 2, 6, 3, 3, 6, 7, 0, 4, 2, 2, 4, 6, 1, 3, 5, 3, 7, 5 };
            go.AddComponent<MeshFilter>().sharedMesh = mesh;
            go.AddComponent<MeshRenderer>().sharedMaterials = new[] { mat };
            return go;
        }

        // The part layout both vehicles share: two interchangeable parts a group (object names,
        // part names), the first one mounted; the wheels sit on the brakes.
        class GroupLayout { public string group, dep; public Part.PartType type; public string[] names, labels; public Vector3 pos, size; public IT it; public float power; public int price; }

        static GroupLayout Group(string group, Part.PartType type, string names, string labels, Vector3 pos, Vector3 size, int price, IT it = IT.None, float power = 0f, string dep = null)
        {
            return new GroupLayout { group = group, type = type, names = names.Split(','), labels = labels.Split(','), pos = pos, size = size, price = price, it = it, power = power, dep = dep };
        }

        static readonly string[] sides = { "FL", "FR", "RL", "RR" };
        static readonly List<GroupLayout> layout = Layout();

        // Where wheel i (FL, FR, RL, RR) sits, at height y.
        static Vector3 WheelAt(int i, float y)
        {
            return new Vector3(i % 2 == 0 ? -0.95f : 0.95f, y, i < 2 ? 1.3f : -1.3f);
        }

        static List<GroupLayout> Layout()
        {
            var l = new List<GroupLayout>
            {
                Group("Seat", Part.PartType.Body, "Seat,SportSeat", "seat,sport seat", new Vector3(-0.35f, 0.65f, -0.2f), Vector3.one * 0.5f, 60),
                Group("Door", Part.PartType.Body, "Door,LightDoor", "door,light door", new Vector3(-0.9f, 0.65f, -0.2f), new Vector3(0.08f, 0.5f, 0.9f), 120, IT.Opening),
                Group("Engine", Part.PartType.Engine, "Engine,V8Engine", "engine,V8 engine", new Vector3(0f, 0.6f, 1.3f), new Vector3(0.7f, 0.5f, 0.6f), 300, IT.AddMotorPower, 300f),
                Group("Exhaust", Part.PartType.ExhaustSystem, "Exhaust,SportExhaust", "exhaust,sport exhaust", new Vector3(0.4f, 0.35f, -1.8f), new Vector3(0.2f, 0.2f, 0.6f), 90, IT.AddMotorPower, 50f),
            };
            string[] names = { "front left", "front right", "rear left", "rear right" };
            for (int i = 0; i < 4; i++)
            {
                var type = Part.PartType.WheelFL + i;
                l.Add(Group("Brake" + sides[i], type, "Brake" + sides[i] + ",DiscBrake" + sides[i], names[i] + " brake,disc " + names[i] + " brake", WheelAt(i, 0.85f), new Vector3(0.2f, 0.2f, 0.3f), 70));
                l.Add(Group("Wheel" + sides[i], type, "Wheel" + sides[i] + ",AlloyWheel" + sides[i], names[i] + " wheel,alloy " + names[i] + " wheel", WheelAt(i, 0.35f), new Vector3(0.25f, 0.6f, 0.6f), 80, dep: "Brake" + sides[i]));
            }
            return l;
        }

        // Parts and areas are named alike on both vehicles: one vehicle at a time is in view.
        static GameObject Vehicle(string name, bool isBike)
        {
            var root = new GameObject(name);
            root.AddComponent<Rigidbody>().mass = 1000f;
            var assembling = root.AddComponent<CarForAssembling>();
            var chassis = Box(name + "Chassis", root.transform, new Vector3(0f, 0.3f, 0f), new Vector3(1.6f, 0.1f, 3.6f), bodyPaint);
            assembling.CarChassis = chassis;
            assembling.CarCollider = chassis;
            assembling.BaseCarMass = 1000;
            assembling.CarBodyPart = new Part { Name = name + "Body", interactionMenu = new InteractionMenu() };
            assembling.graphicSpriteForStates = BlankSprite(name + "Logo");
            assembling.colorVariations = new[]
            {
                new CarColorVariation { color = Color.red, materialToChange = bodyPaint, icon = BlankSprite("Red") },
                new CarColorVariation { color = Color.blue, materialToChange = bodyPaint, icon = BlankSprite("Blue") },
            };
            var areas = new Dictionary<Part.PartType, GameObject>();
            var types = new List<CarPartTypes>();
            var groups = new List<PartGroup>();
            foreach (var g in layout)
            {
                if (!areas.ContainsKey(g.type))
                {
                    areas[g.type] = Obj(g.type + "Area", root.transform, Vector3.zero);
                    types.Add(new CarPartTypes { partType = g.type, parent = areas[g.type] });
                }
                var parts = new Part[g.names.Length];
                for (int i = 0; i < parts.Length; i++)
                {
                    var go = Box(g.names[i], areas[g.type].transform, g.pos, g.size * (i == 0 ? 1f : 0.95f), g.type == Part.PartType.Body && i == 0 || g.type == Part.PartType.ExhaustSystem ? cutOff : plain);
                    go.layer = noCollide;
                    var mc = go.AddComponent<MeshCollider>();
                    mc.sharedMesh = go.GetComponent<MeshFilter>().sharedMesh;
                    go.SetActive(i == 0);
                    parts[i] = new Part
                    {
                        Name = g.labels[i], gameobject = go, Price = g.price + 40 * i, Mass = 20, Health = 100, Icon = BlankSprite(g.names[i]),
                        interactionMenu = new InteractionMenu { interactionType = g.it, OpeningAngle = new Vector3(0f, -70f, 0f), MotorPowerAddingValue = g.power * (1f + 0.5f * i) },
                    };
                }
                groups.Add(new PartGroup { GroupName = g.group, Parts = parts, Dependency = g.dep ?? string.Empty, partType = g.type, deliveryMultiplier = 1f });
            }
            assembling.carPartTypes = types.ToArray();
            assembling.PartGroups = groups.ToArray();

            // Wheel colliders (not hit by rays), the dummies they pose and the rims of the suspension.
            var wheels = new Wheel[4];
            var suspension = new SuspensionWheel[4];
            for (int i = 0; i < 4; i++)
            {
                var pos = WheelAt(i, 0.35f);
                var wc = Obj(name + "WheelCollider" + sides[i], root.transform, pos).AddComponent<WheelCollider>();
                wc.radius = 0.3f;
                wc.suspensionDistance = 0.1f;
                wheels[i] = new Wheel { wheelCollider = wc, WheelDummy = Obj(name + "WheelDummy" + sides[i], root.transform, pos), Driving = i >= 2 };
                suspension[i] = new SuspensionWheel { wheelCollider = wc, MaximumWheelOffset = new Vector3(0f, -0.1f, 0f), SuspensionParent = Obj(name + "Rim" + sides[i], root.transform, pos) };
            }
            if (isBike)
            {
                var motor = root.AddComponent<MotorController>();
                Set(motor, "steering", Obj(name + "Handlebar", root.transform, new Vector3(0f, 1f, 1f)));
                Set(motor, "body", Obj(name + "Frame", root.transform, Vector3.zero));
                var rider = Obj(name + "Rider", root.transform, new Vector3(0f, 1f, 0f));
                rider.SetActive(false);
                Set(motor, "rider", rider);
                Set(motor, "wheels", new[] { wheels[0].WheelDummy, wheels[2].WheelDummy });
                Set(motor, "forwardAcceleration", 0.1f);
                Set(motor, "reverseAcceleration", 0.1f);
            }
            else
            {
                var controller = root.AddComponent<CarController>();
                controller.WheelFL = wheels[0];
                controller.WheelFR = wheels[1];
                controller.WheelRL = wheels[2];
                controller.WheelRR = wheels[3];
                controller.CenterOfMass = Obj(name + "CenterOfMass", root.transform, new Vector3(0f, 0.3f, 0f)).transform;
                root.AddComponent<TransferMotorPowerToCarController>();
                root.AddComponent<SuspensionController>().suspensionWheels = suspension;
            }
            return root;
        }

        static void Set(object target, string field, object value)
        {
            target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(target, value);
        }

        static GameObject TestWorld()
        {
            var root = new GameObject("TestWorld");
            var ground = Obj("Ground", root.transform, new Vector3(0f, -0.5f, 0f));
            ground.AddComponent<BoxCollider>().size = new Vector3(5000f, 1f, 5000f);
            root.AddComponent<TestWorldConfig>().carPivot = Obj("TestCarPivot", root.transform, new Vector3(0f, 0.2f, 0f)).transform;
            return root;
        }

        static void BuildMain()
        {
            var config = new GameObject("GameConfig").AddComponent<GameConfig>();
            config.cars = new[] { car, bike };
            config.garageDetails = new[] { new GarageDetails { sprite = BlankSprite("Garage0") }, new GarageDetails { sprite = BlankSprite("Garage1") } };
            config.cameraPrefab = cameraPrefab;
            config.testWorldPrefab = testWorld;
            config._allowHidinginBodyGroup = true;

            var parts = Obj("PartsConfig", config.transform, Vector3.zero).AddComponent<PartsConfig>();
            var groups = new List<PartTypesGroup>();
            foreach (var g in car.GetComponent<CarForAssembling>().PartGroups)
            {
                // Areas are named for the player: "body", "engine", "front left wheel"...
                var typeGroup = groups.Find(t => t.groupType == g.partType);
                if (typeGroup == null)
                {
                    var p = g.Parts[0].gameobject.transform.localPosition;
                    typeGroup = new PartTypesGroup { groupType = g.partType, parts = new PartGroup[0], depthSummarized = 20f, cameraConfig = new GarageCameraConfig { distance = p.y > 0.5f ? 3.5f : 2.5f, pitch = 50f } };
                    groups.Add(typeGroup);
                }
                typeGroup.name = g.partType == Part.PartType.Body ? "body" : g.Parts[0].Name;
                var list = new List<PartGroup>(typeGroup.parts) { g };
                typeGroup.parts = list.ToArray();
            }
            parts.partGroups = groups.ToArray();

            var jobs = Obj("JobsConfig", config.transform, Vector3.zero).AddComponent<JobsConfig>();
            jobs.maxDifficultyPerJobsDoneCap = AnimationCurve.Linear(0f, 0.2f, 1f, 1f);
            jobs.customerPhotos = new[] { BlankSprite("Customer1"), BlankSprite("Customer2"), BlankSprite("Customer3"), BlankSprite("Customer4"), BlankSprite("Customer5") };

            var upgrades = Obj("UpgradesConfig", config.transform, Vector3.zero).AddComponent<UpgradesConfig>();
            upgrades.toolsDetails = new[]
            {
                Tool(upgrades.transform, "Jack", "jack", new Vector3(-3f, 0.25f, 2f), "BrakeFL", "BrakeFR", "BrakeRL", "BrakeRR", "WheelFL", "WheelFR", "WheelRL", "WheelRR"),
                Tool(upgrades.transform, "Hoist", "engine hoist", new Vector3(3f, 0.25f, 2f), "Engine"),
                Tool(upgrades.transform, "Welder", "welder", new Vector3(3f, 0.25f, -2f), "Exhaust"),
            };
            new GameObject("GameStart").AddComponent<GameStart>();
        }

        static Tool Tool(Transform parent, string name, string label, Vector3 pos, params string[] unlocks)
        {
            var tool = Box(name, parent, pos, new Vector3(0.4f, 0.5f, 0.4f), plain).AddComponent<Tool>();
            tool.toolName = label;
            tool.icon = BlankSprite(name);
            tool.unlockedPartGroups = unlocks;
            return tool;
        }

        static void Garage(int index)
        {
            var platform = Box("Platform" + index, null, new Vector3(0f, -0.1f, 0f), new Vector3(6f, 0.2f, 6f), plain);
            platform.AddComponent<BoxCollider>().size = new Vector3(6f, 0.2f, 6f);
            var pivot = Obj("CarPivot" + index, platform.transform, new Vector3(0f, 0.1f, 0f));
            var garage = new GameObject("Garage" + index + "Config").AddComponent<GarageConfig>();
            garage.carPivot = pivot.transform;
            garage.cameraConfig = new GarageCameraConfig { distance = 7f + index, pitch = 35f };
        }
    }
}
