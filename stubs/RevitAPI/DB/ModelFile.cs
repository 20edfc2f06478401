// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Structure;
using Newtonsoft.Json.Linq;
using Application = Autodesk.Revit.ApplicationServices.Application;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Reads a model file, the stand-in's own plain JSON form, into a new document. Lengths and points are in
    /// millimetres in the file (feet inside); a point [x, y] lies at its level's elevation, [x, y, z] is absolute.
    /// Every section is optional; elements are added in the order below, so their ids follow the file:
    /// levels {name, elevation}; views {name, level, type: FloorPlan | CeilingPlan | AreaPlan} (the first is the
    /// active view); elevations {name, level, point, facing: East | South | West | North} (a marker, its elevation
    /// view and the view's viewer element); types {class, name, family, category, default, thickness (a floor
    /// type's one layer), layers [{function, thickness}] (a wall or floor type's layers, outside first; a function
    /// the stand-in's MaterialFunctionAssignment lacks gives 0), parameters} (annotation and other element types,
    /// e.g. TextNoteType, DimensionType, SpotDimensionType, FilledRegionType, ElementType, FloorType, WallType: a
    /// wall whose "type" names a WallType of "types" gets it); walls {start,
    /// end, level, width, height, type, baseOffset, parameters}; symbols {category, family, type, parameters,
    /// instanceParameters, connectors (see <see cref="ReadConnectors"/>)}; rooms {name, number, level, point, height, parameters}; doors and windows {family,
    /// type, wall (index in walls), point, width, height, flipFacing, flipHand, parameters}; instances {category,
    /// family, type, point, level, rotation (degrees), wall, parameters}; detailLines {view, start, end, style};
    /// pipes {start, end, level, diameter, system, type, parameters} (a PipeType or PipingSystemType of "types" is
    /// found by name, see <see cref="ReadMepType"/>; then free connectors at one point are joined); referencePlanes {name, start, end}; imports
    /// {name, level or view, point, rotation (degrees), lines [[start, end], ...] in mm from the drawing's origin};
    /// floors and roofs {level, outline [[x, y], ...], holes [outline, ...], thickness, type} (a floor's top, a
    /// roof's base on the level); stairs {level, baseOffset, runs [{path [[x, y], ...]}], landings [{outline,
    /// elevation (above the stair's base)}]}; views3d {name} (3D views); then each plan view gets its level's
    /// sketch plane (its work plane); separationLines {level, start, end, through (a point on an arc)}: room
    /// separation lines; fillPatterns {name}; filledRegions {view, type (a FilledRegionType), outline, holes,
    /// parameters}; areaLines {view (an area plan), start, end} (area boundary lines of its level); areas {name,
    /// view, point} (areas of the plan's level, bounded by its area boundary lines); grids {name, start, end}.
    /// In "parameters", a key that names a BuiltInParameter sets that parameter (in its unit: mm, m², degrees);
    /// any other key is a parameter of that name: a string is text (null: text with no value), true/false is Yes/No, a number a length in
    /// mm, and {"number": n}, {"integer": n}, {"angle": degrees}, {"area": m²} give the other kinds.
    /// Types (wall types, family symbols, pipe and system types, view types) are made once per name. Door and
    /// window types carry DOOR_WIDTH and DOOR_HEIGHT; GENERIC_WIDTH and FAMILY_WIDTH_PARAM show the same width.
    /// </summary>
    internal sealed class ModelFile
    {
        private const double MmPerFoot = 304.8;

        private readonly Document document;
        private readonly Dictionary<string, Level> levels = new Dictionary<string, Level>();
        private readonly Dictionary<string, View> views = new Dictionary<string, View>();
        private readonly List<Wall> walls = new List<Wall>();
        private readonly Dictionary<string, Element> types = new Dictionary<string, Element>();

        private ModelFile(Document document)
        {
            this.document = document;
        }

        /// <summary>The document the file describes.</summary>
        internal static Document Read(Application application, string path)
        {
            JObject root;
            try
            {
                root = JObject.Parse(File.ReadAllText(path));
            }
            catch (Newtonsoft.Json.JsonException exception)
            {
                throw new InvalidDataException("The model file " + path + " is not valid JSON: " + exception.Message, exception);
            }
            var document = new Document(application);
            document.Loading = true;
            try
            {
                new ModelFile(document).ReadAll(root);
            }
            finally
            {
                document.Loading = false;
            }
            return document;
        }

        private void ReadAll(JObject root)
        {
            foreach (JObject entry in Entries(root, "levels"))
            {
                var level = new Level
                {
                    Name = Text(entry, "name"),
                    Elevation = Length(entry, "elevation", 0),
                    Category = CategoryOf(BuiltInCategory.OST_Levels),
                };
                levels.Add(level.Name, document.AddElement(level));
            }
            foreach (JObject entry in Entries(root, "views"))
            {
                ReadView(entry);
            }
            foreach (JObject entry in Entries(root, "elevations"))
            {
                ReadElevation(entry);
            }
            foreach (JObject entry in Entries(root, "types"))
            {
                ReadType(entry);
            }
            foreach (JObject entry in Entries(root, "walls"))
            {
                ReadWall(entry);
            }
            foreach (JObject entry in Entries(root, "symbols"))
            {
                ReadSymbol(entry);
            }
            foreach (JObject entry in Entries(root, "rooms"))
            {
                ReadRoom(entry);
            }
            foreach (JObject entry in Entries(root, "doors"))
            {
                ReadOpening(entry, BuiltInCategory.OST_Doors);
            }
            foreach (JObject entry in Entries(root, "windows"))
            {
                ReadOpening(entry, BuiltInCategory.OST_Windows);
            }
            foreach (JObject entry in Entries(root, "instances"))
            {
                ReadInstance(entry);
            }
            foreach (JObject entry in Entries(root, "detailLines"))
            {
                ReadDetailLine(entry);
            }
            foreach (JObject entry in Entries(root, "pipes"))
            {
                ReadPipe(entry);
            }
            JoinCoincidentConnectors();
            foreach (JObject entry in Entries(root, "referencePlanes"))
            {
                ReadReferencePlane(entry);
            }
            foreach (JObject entry in Entries(root, "imports"))
            {
                ReadImport(entry);
            }
            foreach (JObject entry in Entries(root, "floors"))
            {
                ReadFloor(entry);
            }
            foreach (JObject entry in Entries(root, "roofs"))
            {
                ReadRoof(entry);
            }
            foreach (JObject entry in Entries(root, "stairs"))
            {
                ReadStairs(entry);
            }
            foreach (JObject entry in Entries(root, "views3d"))
            {
                document.AddElement(new View3D { Name = Text(entry, "name"), CanBePrinted = true });
            }
            foreach (ViewPlan plan in views.Values.OfType<ViewPlan>())
            {
                plan.SketchPlaneId = SketchPlaneOf(plan.GenLevel).Id;
            }
            foreach (JObject entry in Entries(root, "separationLines"))
            {
                ReadSeparationLine(entry);
            }
            foreach (JObject entry in Entries(root, "fillPatterns"))
            {
                document.AddElement(new FillPatternElement { Name = Text(entry, "name") });
            }
            foreach (JObject entry in Entries(root, "filledRegions"))
            {
                ReadFilledRegion(entry);
            }
            foreach (JObject entry in Entries(root, "areaLines"))
            {
                ReadAreaLine(entry);
            }
            foreach (JObject entry in Entries(root, "areas"))
            {
                View plan = ViewOf(entry);
                document.AddElement(new Area
                {
                    Name = Text(entry, "name"),
                    Category = CategoryOf(BuiltInCategory.OST_Areas),
                    LevelId = plan.LevelId,
                    Location = new LocationPoint(Point(entry, "point", plan.GenLevel), 0),
                });
            }
            foreach (JObject entry in Entries(root, "grids"))
            {
                document.AddElement(new Grid
                {
                    Name = Text(entry, "name"),
                    Category = CategoryOf(BuiltInCategory.OST_Grids),
                    Curve = Line.CreateBound(Point(entry, "start", null), Point(entry, "end", null)),
                });
            }
            View active = views.Values.FirstOrDefault();
            if (active != null)
            {
                document.SetActiveView(active);
            }
        }

        private void ReadView(JObject entry)
        {
            Level level = LevelOf(entry);
            string kind = (string)entry["type"] ?? "FloorPlan";
            if (!Enum.TryParse(kind, out ViewType viewType) || viewType == ViewType.Elevation || viewType == ViewType.Section)
            {
                throw new InvalidDataException("The view type " + kind + " is not a plan (FloorPlan, CeilingPlan, AreaPlan).");
            }
            string typeName = viewType == ViewType.AreaPlan ? "面积平面" : viewType == ViewType.CeilingPlan ? "天花板平面" : "楼层平面";
            var view = new ViewPlan
            {
                Name = Text(entry, "name"),
                LevelId = level.Id,
                ViewType = viewType,
                ViewDirection = XYZ.BasisZ,
                RightDirection = XYZ.BasisX,
                UpDirection = XYZ.BasisY,
                Origin = new XYZ(0, 0, level.Elevation),
                CanBePrinted = true,
                TypeId = TypeNamed("view:" + typeName, () => new ElementType { Name = typeName, FamilyName = typeName }).Id,
            };
            views.Add(view.Name, document.AddElement(view));
        }

        /// <summary>
        /// An elevation marker at the point holding one elevation view that looks at the model from the side it
        /// faces (East, South, West or North: index 0 to 3), and the view's viewer element drawn in the plans.
        /// </summary>
        private void ReadElevation(JObject entry)
        {
            Level level = LevelOf(entry);
            XYZ point = Point(entry, "point", level);
            string facing = Text(entry, "facing");
            int index = Array.IndexOf(new[] { "East", "South", "West", "North" }, facing);
            if (index < 0)
            {
                throw new InvalidDataException("An elevation faces East, South, West or North, not " + facing + ".");
            }
            XYZ viewDirection = new[] { XYZ.BasisX, XYZ.BasisY.Negate(), XYZ.BasisX.Negate(), XYZ.BasisY }[index];
            var marker = document.AddElement(new ElevationMarker
            {
                Category = CategoryOf(BuiltInCategory.OST_ElevationMarks),
                Location = new LocationPoint(point, 0),
            });
            var view = new ViewSection
            {
                Name = Text(entry, "name"),
                ViewType = ViewType.Elevation,
                ViewDirection = viewDirection,
                UpDirection = XYZ.BasisZ,
                RightDirection = XYZ.BasisZ.CrossProduct(viewDirection),
                Origin = point,
                CanBePrinted = true,
                MarkerId = marker.Id,
                TypeId = TypeNamed("view:立面", () => new ElementType { Name = "立面", FamilyName = "立面" }).Id,
            };
            marker.ViewIds[index] = document.AddElement(view).Id;
            views.Add(view.Name, view);
            document.AddElement(new Element
            {
                Name = view.Name,
                Category = CategoryOf(BuiltInCategory.OST_Viewers),
                Location = new LocationPoint(point, 0),
            });
        }

        private void ReadType(JObject entry)
        {
            string className = Text(entry, "class");
            Type type = typeof(Element).Assembly.GetTypes().FirstOrDefault(t => t.Name == className && typeof(ElementType).IsAssignableFrom(t))
                ?? throw new InvalidDataException("The type class " + className + " is not an element type of the stand-in.");
            var elementType = (ElementType)Activator.CreateInstance(type, true);
            elementType.Name = Text(entry, "name");
            elementType.FamilyName = (string)entry["family"] ?? string.Empty;
            elementType.Category = entry["category"] != null ? CategoryOf(CategoryId(entry)) : null;
            if (elementType is HostObjAttributes layered && entry["thickness"] != null)
            {
                layered.SetCompoundStructure(new CompoundStructure(new[] { new CompoundStructureLayer(Length(entry, "thickness", 0), MaterialFunctionAssignment.Structure) }));
            }
            if (elementType is HostObjAttributes withLayers && entry["layers"] != null)
            {
                withLayers.SetCompoundStructure(new CompoundStructure(Entries(entry, "layers").Select(layer => new CompoundStructureLayer(Length(layer, "thickness", 0),
                    Enum.TryParse((string)layer["function"], out MaterialFunctionAssignment function) ? function : 0))));
            }
            SetParameters(elementType, entry["parameters"]);
            document.AddElement(elementType);
            ReadMepType(elementType, entry);
            if (elementType is WallType)
            {
                types.Add("wall:" + elementType.Name, elementType);
            }
            if ((bool?)entry["default"] == true && elementType is TextNoteType)
            {
                document.SetDefaultElementTypeId(ElementTypeGroup.TextNoteType, elementType.Id);
            }
        }

        private void ReadWall(JObject entry)
        {
            Level level = LevelOf(entry);
            double width = Length(entry, "width", 200);
            string typeName = (string)entry["type"] ?? "常规 - " + Math.Round(width * MmPerFoot) + "mm";
            var wallType = (WallType)TypeNamed("wall:" + typeName, () =>
            {
                var made = new WallType { Name = typeName, FamilyName = "基本墙", Category = CategoryOf(BuiltInCategory.OST_Walls) };
                made.SetCompoundStructure(new CompoundStructure(new[] { new CompoundStructureLayer(width, MaterialFunctionAssignment.Structure) }));
                return made;
            });
            Wall wall = Wall.Create(document, Line.CreateBound(Point(entry, "start", level), Point(entry, "end", level)), level.Id, false);
            wall.TypeId = wallType.Id;
            if (entry["height"] != null)
            {
                wall.LookupParameter(Wall.HeightParameter).Initialize(Length(entry, "height", 0));
            }
            wall.get_Parameter(BuiltInParameter.WALL_BASE_OFFSET).Initialize(Length(entry, "baseOffset", 0));
            SetParameters(wall, entry["parameters"]);
            walls.Add(wall);
        }

        private void ReadRoom(JObject entry)
        {
            Level level = LevelOf(entry);
            var room = new Room
            {
                Category = CategoryOf(BuiltInCategory.OST_Rooms),
                LevelId = level.Id,
                Location = new LocationPoint(Point(entry, "point", level), 0),
            };
            room.get_Parameter(BuiltInParameter.ROOM_NAME).Initialize(Text(entry, "name"));
            room.LookupParameter(Room.NumberParameter).Initialize((string)entry["number"] ?? string.Empty);
            if (entry["height"] != null)
            {
                room.AddParameter(BuiltInParameter.ROOM_HEIGHT, Length(entry, "height", 0));
            }
            SetParameters(room, entry["parameters"]);
            document.AddElement(room);
        }

        private void ReadOpening(JObject entry, BuiltInCategory category)
        {
            Wall wall = WallOf(entry) ?? throw new InvalidDataException("A door or window needs its wall (an index in walls).");
            var level = (Level)document.Lookup(wall.LevelId);
            FamilySymbol symbol = Symbol(category, Text(entry, "family"), Text(entry, "type"));
            if (symbol.get_Parameter(BuiltInParameter.DOOR_WIDTH) == null)
            {
                symbol.AddParameter(BuiltInParameter.DOOR_WIDTH, Length(entry, "width", 900));
                symbol.AddParameter(BuiltInParameter.DOOR_HEIGHT, Length(entry, "height", 2100));
                foreach (BuiltInParameter alias in new[] { BuiltInParameter.GENERIC_WIDTH, BuiltInParameter.FAMILY_WIDTH_PARAM })
                {
                    symbol.AddParameter(alias, e => e.get_Parameter(BuiltInParameter.DOOR_WIDTH).Value,
                        (e, v) => e.get_Parameter(BuiltInParameter.DOOR_WIDTH).Initialize(v));
                }
            }
            symbol.Activate();
            FamilyInstance opening = document.Create.NewFamilyInstance(Point(entry, "point", level), symbol, wall, level, StructuralType.NonStructural);
            if ((bool?)entry["flipFacing"] == true)
            {
                opening.FacingOrientation = opening.FacingOrientation.Negate();
            }
            if ((bool?)entry["flipHand"] == true)
            {
                opening.HandOrientation = opening.HandOrientation.Negate();
            }
            SetParameters(opening, entry["parameters"]);
        }

        private void ReadInstance(JObject entry)
        {
            Level level = LevelOf(entry);
            FamilySymbol symbol = Symbol(CategoryId(entry), Text(entry, "family"), Text(entry, "type"));
            symbol.Activate();
            XYZ point = Point(entry, "point", level);
            Wall wall = WallOf(entry);
            FamilyInstance instance = wall != null
                ? document.Create.NewFamilyInstance(point, symbol, wall, level, StructuralType.NonStructural)
                : document.Create.NewFamilyInstance(point, symbol, level, StructuralType.NonStructural);
            double rotation = (double?)entry["rotation"] ?? 0;
            if (rotation != 0)
            {
                instance.TransformBy(Transform.CreateRotationAtPoint(XYZ.BasisZ, rotation * Math.PI / 180, point));
            }
            SetParameters(instance, entry["parameters"]);
        }

        private void ReadDetailLine(JObject entry)
        {
            string viewName = Text(entry, "view");
            View view = views.TryGetValue(viewName, out View found) ? found : throw new InvalidDataException("No view is named " + viewName + ".");
            Level level = view.GenLevel;
            DetailCurve line = document.Create.NewDetailCurve(view, Line.CreateBound(Point(entry, "start", level), Point(entry, "end", level)));
            string style = (string)entry["style"];
            if (style != null)
            {
                Category lines = CategoryOf(BuiltInCategory.OST_Lines);
                Category subcategory = lines.SubCategories.Find(style) ?? document.Settings.Categories.NewSubcategory(lines, style);
                line.LineStyleId = subcategory.GraphicsStyleId;
            }
        }

        private void ReadPipe(JObject entry)
        {
            Level level = LevelOf(entry);
            string typeName = (string)entry["type"] ?? "标准";
            string systemName = (string)entry["system"] ?? "家用冷水";
            var pipeType = (PipeType)TypeNamed("pipe:" + typeName, () => new PipeType
            {
                Name = typeName,
                FamilyName = "管道类型",
                Category = CategoryOf(BuiltInCategory.OST_PipeCurves),
                DefaultDiameter = 100 / MmPerFoot,
            });
            Element systemType = TypeNamed("system:" + systemName, () => new PipingSystemType { Name = systemName, FamilyName = "管道系统" });
            var pipe = new Pipe
            {
                Category = CategoryOf(BuiltInCategory.OST_PipeCurves),
                LevelId = level.Id,
                TypeId = pipeType.Id,
                Location = new LocationCurve(Line.CreateBound(Point(entry, "start", level), Point(entry, "end", level))),
            };
            pipe.get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).Initialize(Length(entry, "diameter", pipeType.DefaultDiameter * MmPerFoot));
            pipe.get_Parameter(BuiltInParameter.RBS_PIPING_SYSTEM_TYPE_PARAM).Initialize(systemType.Id);
            document.AddElement(pipe);
            SetParameters(pipe, entry["parameters"]);
        }

        /// <summary>
        /// A pipe type's default size ("diameter", mm; 100 when not given), outside diameters ("sizes": [[diameter,
        /// outside diameter], ...] in mm; a size not listed is its own outside diameter) and routing preferences ("routing": {group:
        /// "family/type" or a list of them, most preferred first}, groups Elbows, Junctions, Crosses, Unions; the
        /// fittings are OST_PipeFitting symbols, made when "symbols" does not list them); a piping system type's
        /// "classification" (a MEPSystemClassification) and "abbreviation". Pipes name them by "type" and "system".
        /// </summary>
        private void ReadMepType(ElementType elementType, JObject entry)
        {
            if (elementType is PipeType pipeType)
            {
                pipeType.DefaultDiameter = Length(entry, "diameter", 100);
                foreach (JArray size in (entry["sizes"] as JArray)?.OfType<JArray>() ?? Enumerable.Empty<JArray>())
                {
                    pipeType.OuterDiameters.Add(new KeyValuePair<double, double>((double)size[0] / MmPerFoot, (double)size[1] / MmPerFoot));
                }
                pipeType.FamilyName = pipeType.FamilyName.Length > 0 ? pipeType.FamilyName : "管道类型";
                pipeType.Category = pipeType.Category ?? CategoryOf(BuiltInCategory.OST_PipeCurves);
                foreach (JProperty group in Properties(entry["routing"]))
                {
                    if (!Enum.TryParse(group.Name, out RoutingPreferenceRuleGroupType kind) || !Enum.IsDefined(typeof(RoutingPreferenceRuleGroupType), kind))
                    {
                        throw new InvalidDataException("The routing group " + group.Name + " is not one of Elbows, Junctions, Crosses, Unions.");
                    }
                    foreach (JToken part in group.Value is JArray list ? (IEnumerable<JToken>)list : new[] { group.Value })
                    {
                        string[] names = ((string)part ?? string.Empty).Split('/');
                        if (names.Length != 2)
                        {
                            throw new InvalidDataException("A routing rule names a fitting as \"family/type\", not " + part + ".");
                        }
                        FamilySymbol fitting = Symbol(BuiltInCategory.OST_PipeFitting, names[0], names[1]);
                        pipeType.RoutingPreferenceManager.AddRule(kind, new RoutingPreferenceRule(fitting.Id));
                    }
                }
                types.Add("pipe:" + pipeType.Name, pipeType);
            }
            else if (elementType is PipingSystemType systemType)
            {
                string classification = (string)entry["classification"];
                if (classification != null)
                {
                    systemType.SystemClassification = Enum.TryParse(classification, out MEPSystemClassification value) && Enum.IsDefined(typeof(MEPSystemClassification), value)
                        ? value
                        : throw new InvalidDataException("The classification " + classification + " is not a MEPSystemClassification the stand-in has.");
                }
                systemType.Abbreviation = (string)entry["abbreviation"] ?? string.Empty;
                systemType.FamilyName = systemType.FamilyName.Length > 0 ? systemType.FamilyName : "管道系统";
                types.Add("system:" + systemType.Name, systemType);
            }
        }

        /// <summary>
        /// The connectors a family puts on its instances: [{point [x, y, z] (mm, in the instance's axes: X its hand, Y
        /// its facing), direction [x, y, z] (outward; [1, 0, 0] when not given), diameter or radius (mm, or the name of
        /// the family's length parameter that drives it), domain (Piping or Electrical; Piping when not given),
        /// system (a PipeSystemType), flow (a FlowDirectionType), description}, ...].
        /// </summary>
        internal static IEnumerable<ConnectorDefinition> ReadConnectors(JToken connectors)
        {
            foreach (JObject entry in (connectors as JArray)?.OfType<JObject>() ?? Enumerable.Empty<JObject>())
            {
                var definition = new ConnectorDefinition
                {
                    Point = Point(entry, "point", null),
                    Description = (string)entry["description"] ?? string.Empty,
                };
                if (entry["direction"] is JArray direction && direction.Count == 3)
                {
                    definition.Direction = new XYZ((double)direction[0], (double)direction[1], (double)direction[2]);
                }
                string domain = (string)entry["domain"] ?? "Piping";
                definition.Domain = domain == "Piping" || domain == "DomainPiping" ? Domain.DomainPiping
                    : domain == "Electrical" || domain == "DomainElectrical" ? Domain.DomainElectrical
                    : throw new InvalidDataException("A connector's domain is Piping or Electrical, not " + domain + ".");
                definition.System = EnumOf(entry, "system", PipeSystemType.UndefinedSystemType);
                definition.Flow = EnumOf(entry, "flow", FlowDirectionType.Bidirectional);
                JToken size = entry["diameter"] ?? entry["radius"];
                bool isDiameter = entry["diameter"] != null;
                if (size?.Type == JTokenType.String)
                {
                    definition.SizeParameter = (string)size;
                    definition.SizeIsDiameter = isDiameter;
                }
                else if (size != null)
                {
                    definition.Radius = (double)size / MmPerFoot / (isDiameter ? 2 : 1);
                }
                yield return definition;
            }
        }

        private static T EnumOf<T>(JObject entry, string key, T defaultValue) where T : struct
        {
            string name = (string)entry[key];
            if (name == null)
            {
                return defaultValue;
            }
            return Enum.TryParse(name, out T value) && Enum.IsDefined(typeof(T), value)
                ? value
                : throw new InvalidDataException("The " + key + " " + name + " is not a " + typeof(T).Name + " the stand-in has.");
        }

        /// <summary>
        /// Joins the free connectors of pipes and family instances that stand at the same point (within 0.001 ft), in
        /// the same discipline: pipe ends to fittings, fixtures and other pipe ends, as the file draws them.
        /// </summary>
        private void JoinCoincidentConnectors()
        {
            List<Connector> all = document.Elements.Select(Connector.ManagerOf).Where(m => m != null)
                .SelectMany(m => m.Connectors.Cast<Connector>()).ToList();
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count && !all[i].IsConnected; j++)
                {
                    if (all[j].OwnerElement != all[i].OwnerElement && all[j].Domain == all[i].Domain && !all[j].IsConnected
                        && all[i].Origin.DistanceTo(all[j].Origin) <= 0.001)
                    {
                        all[i].ConnectTo(all[j]);
                    }
                }
            }
        }

        /// <summary>A reference plane drawn from start to end (level-less: plans show it).</summary>
        private void ReadReferencePlane(JObject entry)
        {
            document.AddElement(new ReferencePlane
            {
                Name = (string)entry["name"] ?? "参照平面",
                Category = CategoryOf(BuiltInCategory.OST_CLines),
                BubbleEnd = Point(entry, "start", null),
                FreeEnd = Point(entry, "end", null),
            });
        }

        /// <summary>
        /// A CAD drawing placed on a level (or in one view only), its origin at the point, turned by the rotation;
        /// its lines are in mm from its origin. It gets a category of its own, named as the drawing.
        /// </summary>
        private void ReadImport(JObject entry)
        {
            string name = Text(entry, "name");
            View view = null;
            if (entry["view"] != null && !views.TryGetValue(Text(entry, "view"), out view))
            {
                throw new InvalidDataException("No view is named " + Text(entry, "view") + ".");
            }
            Level level = view != null ? view.GenLevel : LevelOf(entry);
            XYZ origin = entry["point"] != null ? Point(entry, "point", level) : new XYZ(0, 0, level?.Elevation ?? 0);
            Transform turn = Transform.CreateRotation(XYZ.BasisZ, ((double?)entry["rotation"] ?? 0) * Math.PI / 180);
            var import = new ImportInstance
            {
                Name = name,
                Category = new Category(document.NewId(), name, CategoryType.Model, document, null, false),
                LevelId = view == null ? level.Id : ElementId.InvalidElementId,
                OwnerViewId = view?.Id ?? ElementId.InvalidElementId,
                Placement = Transform.CreateTranslation(origin).Multiply(turn),
            };
            foreach (JArray line in (entry["lines"] as JArray)?.OfType<JArray>() ?? Enumerable.Empty<JArray>())
            {
                var ends = new JObject { ["start"] = line[0], ["end"] = line[1] };
                import.Curves.Add(Line.CreateBound(Point(ends, "start", null), Point(ends, "end", null)));
            }
            document.AddElement(import);
        }

        /// <summary>A floor of the outline (and holes) on the level, of a type as thick as given.</summary>
        private void ReadFloor(JObject entry)
        {
            Level level = LevelOf(entry);
            var floorType = (FloorType)LayeredType(entry, "floor", "楼板", BuiltInCategory.OST_Floors, () => new FloorType());
            var floor = new Floor
            {
                Category = CategoryOf(BuiltInCategory.OST_Floors),
                LevelId = level.Id,
                TypeId = floorType.Id,
            };
            floor.Profile.AddRange(Outlines(entry, level).SelectMany(loop => loop));
            SetParameters(floor, entry["parameters"]);
            document.AddElement(floor);
        }

        /// <summary>A flat footprint roof of the outline (and holes) on the level, of a type as thick as given.</summary>
        private void ReadRoof(JObject entry)
        {
            Level level = LevelOf(entry);
            Element roofType = LayeredType(entry, "roof", "基本屋顶", BuiltInCategory.OST_Roofs, () => new HostObjAttributes());
            var roof = new FootPrintRoof
            {
                Category = CategoryOf(BuiltInCategory.OST_Roofs),
                LevelId = level.Id,
                TypeId = roofType.Id,
            };
            roof.Footprint.AddRange(Outlines(entry, level));
            SetParameters(roof, entry["parameters"]);
            document.AddElement(roof);
        }

        /// <summary>A stair on the level: its runs (walking paths) and landings, in plan at the stair's base.</summary>
        private void ReadStairs(JObject entry)
        {
            Level level = LevelOf(entry);
            double baseElevation = level.Elevation + Length(entry, "baseOffset", 0);
            var stairs = document.AddElement(new Stairs { LevelId = level.Id, BaseElevation = baseElevation });
            foreach (JObject run in (entry["runs"] as JArray)?.OfType<JObject>() ?? Enumerable.Empty<JObject>())
            {
                List<XYZ> path = Points(run, "path", baseElevation);
                var loop = new CurveLoop();
                for (int i = 0; i + 1 < path.Count; i++)
                {
                    loop.Append(Line.CreateBound(path[i], path[i + 1]));
                }
                StairsRun added = document.AddElement(new StairsRun { LevelId = level.Id, StairsId = stairs.Id, StairsPath = loop });
                stairs.RunIds.Add(added.Id);
            }
            foreach (JObject landing in (entry["landings"] as JArray)?.OfType<JObject>() ?? Enumerable.Empty<JObject>())
            {
                List<XYZ> outline = Points(landing, "outline", baseElevation);
                var loop = new CurveLoop();
                for (int i = 0; i < outline.Count; i++)
                {
                    loop.Append(Line.CreateBound(outline[i], outline[(i + 1) % outline.Count]));
                }
                StairsLanding added = document.AddElement(new StairsLanding
                {
                    LevelId = level.Id,
                    StairsId = stairs.Id,
                    FootprintBoundary = loop,
                    BaseElevation = Length(landing, "elevation", 0),
                });
                stairs.LandingIds.Add(added.Id);
            }
        }

        /// <summary>The type of a floor or roof named in the entry (or after its thickness), made once with one layer that thick.</summary>
        private Element LayeredType(JObject entry, string kind, string familyName, BuiltInCategory category, Func<HostObjAttributes> make)
        {
            double thickness = Length(entry, "thickness", 200);
            string typeName = (string)entry["type"] ?? "常规 - " + Math.Round(thickness * MmPerFoot) + "mm";
            return TypeNamed(kind + ":" + typeName, () =>
            {
                HostObjAttributes made = make();
                made.Name = typeName;
                made.FamilyName = familyName;
                made.Category = CategoryOf(category);
                made.SetCompoundStructure(new CompoundStructure(new[] { new CompoundStructureLayer(thickness, MaterialFunctionAssignment.Structure) }));
                return made;
            });
        }

        /// <summary>The closed loops of lines of the entry's outline and holes, on the level.</summary>
        private static List<List<Curve>> Outlines(JObject entry, Level level)
        {
            var rings = new List<JToken> { entry["outline"] };
            rings.AddRange((entry["holes"] as JArray) ?? Enumerable.Empty<JToken>());
            var loops = new List<List<Curve>>();
            foreach (JToken ring in rings)
            {
                List<XYZ> points = Points(new JObject { ["outline"] = ring }, "outline", level.Elevation);
                loops.Add(points.Select((p, i) => (Curve)Line.CreateBound(p, points[(i + 1) % points.Count])).ToList());
            }
            return loops;
        }

        /// <summary>The points [[x, y], ...] of the entry's list, in feet at the elevation.</summary>
        private static List<XYZ> Points(JObject entry, string key, double elevation)
        {
            var values = entry[key] as JArray;
            if (values == null || values.Count < 2 || values.Any(v => !(v is JArray pair) || pair.Count != 2))
            {
                throw new InvalidDataException("\"" + key + "\" must be a list of points [x, y] in mm: " + entry.ToString(Newtonsoft.Json.Formatting.None));
            }
            return values.Select(v => new XYZ((double)v[0] / MmPerFoot, (double)v[1] / MmPerFoot, elevation)).ToList();
        }

        /// <summary>A room separation line on its level: a line from start to end, or an arc through "through".</summary>
        private void ReadSeparationLine(JObject entry)
        {
            Level level = LevelOf(entry);
            XYZ start = Point(entry, "start", level);
            XYZ end = Point(entry, "end", level);
            Curve curve = entry["through"] != null ? (Curve)Arc.Create(start, end, Point(entry, "through", level)) : Line.CreateBound(start, end);
            var curves = new CurveArray();
            curves.Append(curve);
            View plan = views.Values.FirstOrDefault(v => v.LevelId == level.Id)
                ?? throw new InvalidDataException("A separation line needs a plan view of its level " + level.Name + ".");
            document.Create.NewRoomBoundaryLines(SketchPlaneOf(level), curves, plan);
        }

        /// <summary>A filled region of the named type (a FilledRegionType of "types") in the view, bounded by the outline and holes.</summary>
        private View ViewOf(JObject entry)
        {
            string viewName = Text(entry, "view");
            return views.TryGetValue(viewName, out View found) ? found : throw new InvalidDataException("No view is named " + viewName + ".");
        }

        /// <summary>An area boundary line of the area plan's level: a model line in the 面积边界 category.</summary>
        private void ReadAreaLine(JObject entry)
        {
            Level level = ViewOf(entry).GenLevel;
            ModelCurve line = document.Create.NewModelCurve(Line.CreateBound(Point(entry, "start", level), Point(entry, "end", level)), SketchPlaneOf(level));
            line.Category = CategoryOf(BuiltInCategory.OST_AreaSchemeLines);
        }

        private void ReadFilledRegion(JObject entry)
        {
            string viewName = Text(entry, "view");
            View view = views.TryGetValue(viewName, out View found) ? found : throw new InvalidDataException("No view is named " + viewName + ".");
            string typeName = Text(entry, "type");
            Element type = document.Elements.OfType<FilledRegionType>().FirstOrDefault(t => t.Name == typeName)
                ?? throw new InvalidDataException("No filled region type is named " + typeName + ".");
            List<CurveLoop> loops = Outlines(entry, view.GenLevel).Select(CurveLoop.Create).ToList();
            SetParameters(FilledRegion.Create(document, type.Id, view.Id, loops), entry["parameters"]);
        }

        /// <summary>The sketch plane of the level (the work plane of its plan views), made once.</summary>
        private SketchPlane SketchPlaneOf(Level level)
        {
            return (SketchPlane)TypeNamed("sketchPlane:" + level.Name, () => new SketchPlane
            {
                Name = level.Name,
                LevelId = level.Id,
                Plane = Plane.CreateByNormalAndOrigin(XYZ.BasisZ, new XYZ(0, 0, level.Elevation)),
            });
        }

        /// <summary>A family type of "symbols": its family, parameters, the parameters its instances get and its connectors.</summary>
        private void ReadSymbol(JObject entry)
        {
            FamilySymbol symbol = Symbol(CategoryId(entry), Text(entry, "family"), Text(entry, "type"));
            SetParameters(symbol, entry["parameters"]);
            foreach (JProperty property in Properties(entry["instanceParameters"]))
            {
                KeyValuePair<ParameterType, object> value = NamedValue(property.Value);
                InternalDefinition definition = Enum.TryParse(property.Name, out BuiltInParameter builtIn) && Enum.IsDefined(typeof(BuiltInParameter), builtIn)
                    ? BuiltInParameterTable.Definition(builtIn)
                    : new InternalDefinition(property.Name, value.Key, null);
                var template = new Parameter(symbol, definition, BuiltInParameterTable.StorageOf(definition.ParameterType), ElementId.InvalidElementId);
                template.Initialize(value.Value);
                symbol.InstanceParameters.Add(template);
            }
            symbol.ConnectorDefinitions.AddRange(ReadConnectors(entry["connectors"]));
        }

        /// <summary>
        /// Reads a family file, the stand-in's form of an .rfa (what <see cref="Document.LoadFamily(string, out Family)"/>
        /// loads): JSON {category, types [{name, parameters}], instanceParameters, connectors} as in "symbols"; the
        /// family takes the name given (the file's). Gives the new family.
        /// </summary>
        internal static Family ReadFamily(Document document, string path, string familyName)
        {
            JObject root;
            try
            {
                root = JObject.Parse(File.ReadAllText(path));
            }
            catch (Newtonsoft.Json.JsonException exception)
            {
                throw new InvalidDataException("The family file " + path + " is not valid JSON: " + exception.Message, exception);
            }
            var file = new ModelFile(document);
            foreach (JObject type in Entries(root, "types"))
            {
                file.ReadSymbol(new JObject
                {
                    ["category"] = root["category"],
                    ["family"] = familyName,
                    ["type"] = type["name"],
                    ["parameters"] = type["parameters"],
                    ["instanceParameters"] = root["instanceParameters"],
                    ["connectors"] = root["connectors"],
                });
            }
            return (Family)file.types.Values.OfType<Family>().Single();
        }

        /// <summary>The family symbol (and its family) for the category, family and type names, made once.</summary>
        private FamilySymbol Symbol(BuiltInCategory category, string familyName, string typeName)
        {
            Category familyCategory = CategoryOf(category);
            Element family = TypeNamed("family:" + category + "/" + familyName,
                () => new Family { Name = familyName, FamilyCategory = familyCategory });
            return (FamilySymbol)TypeNamed("symbol:" + category + "/" + familyName + "/" + typeName, () => new FamilySymbol
            {
                Name = typeName,
                FamilyName = familyName,
                Category = familyCategory,
                FamilyId = family.Id,
            });
        }

        /// <summary>The element made under the key, made and added the first time.</summary>
        private Element TypeNamed(string key, Func<Element> make)
        {
            if (!types.TryGetValue(key, out Element element))
            {
                element = document.AddElement(make());
                types.Add(key, element);
            }
            return element;
        }

        private void SetParameters(Element element, JToken parameters)
        {
            foreach (JProperty property in Properties(parameters))
            {
                if (Enum.TryParse(property.Name, out BuiltInParameter builtIn) && Enum.IsDefined(typeof(BuiltInParameter), builtIn))
                {
                    InternalDefinition definition = BuiltInParameterTable.Definition(builtIn);
                    Parameter existing = element.get_Parameter(builtIn);
                    object value = Convert(property.Value, definition.ParameterType);
                    if (existing != null)
                    {
                        existing.Initialize(value);
                    }
                    else
                    {
                        element.AddParameter(builtIn, value);
                    }
                }
                else
                {
                    KeyValuePair<ParameterType, object> value = NamedValue(property.Value);
                    element.AddParameter(property.Name, value.Key, value.Value);
                }
            }
        }

        /// <summary>The kind and value of a parameter that is not built in (see the class summary).</summary>
        private static KeyValuePair<ParameterType, object> NamedValue(JToken token)
        {
            switch (token.Type)
            {
                case JTokenType.String:
                    return Pair(ParameterType.Text, (string)token);
                case JTokenType.Null:
                    return Pair(ParameterType.Text, null);
                case JTokenType.Boolean:
                    return Pair(ParameterType.YesNo, (bool)token ? 1 : 0);
                case JTokenType.Integer:
                case JTokenType.Float:
                    return Pair(ParameterType.Length, (double)token / MmPerFoot);
                case JTokenType.Object:
                    JProperty kind = ((JObject)token).Properties().Single();
                    switch (kind.Name)
                    {
                        case "number":
                            return Pair(ParameterType.Number, Convert(kind.Value, ParameterType.Number));
                        case "integer":
                            return Pair(ParameterType.Integer, Convert(kind.Value, ParameterType.Integer));
                        case "angle":
                            return Pair(ParameterType.Angle, Convert(kind.Value, ParameterType.Angle));
                        case "area":
                            return Pair(ParameterType.Area, Convert(kind.Value, ParameterType.Area));
                    }
                    break;
            }
            throw new InvalidDataException("The parameter value " + token + " is not of a known kind.");
        }

        /// <summary>The value in the stand-in's units for a parameter of the type (mm, m² and degrees in the file).</summary>
        private static object Convert(JToken token, ParameterType type)
        {
            switch (type)
            {
                case ParameterType.Text:
                    return (string)token;
                case ParameterType.Integer:
                case ParameterType.YesNo:
                    return token.Type == JTokenType.Boolean ? ((bool)token ? 1 : 0) : (int)token;
                case ParameterType.Length:
                    return (double)token / MmPerFoot;
                case ParameterType.Area:
                    return (double)token / (MmPerFoot * MmPerFoot / 1.0e6);
                case ParameterType.Angle:
                    return (double)token * Math.PI / 180;
                case ParameterType.Number:
                    return (double)token;
                default:
                    throw new InvalidDataException("A parameter holding an element id cannot be set from the model file.");
            }
        }

        private static KeyValuePair<ParameterType, object> Pair(ParameterType type, object value)
        {
            return new KeyValuePair<ParameterType, object>(type, value);
        }

        private static IEnumerable<JObject> Entries(JObject root, string section)
        {
            return (root[section] as JArray)?.OfType<JObject>() ?? Enumerable.Empty<JObject>();
        }

        private static IEnumerable<JProperty> Properties(JToken token)
        {
            return (token as JObject)?.Properties() ?? Enumerable.Empty<JProperty>();
        }

        private static string Text(JObject entry, string key)
        {
            return (string)entry[key] ?? throw new InvalidDataException("An entry lacks \"" + key + "\": " + entry.ToString(Newtonsoft.Json.Formatting.None));
        }

        private static double Length(JObject entry, string key, double defaultMm)
        {
            return ((double?)entry[key] ?? defaultMm) / MmPerFoot;
        }

        /// <summary>The point in feet: [x, y] at the level's elevation, [x, y, z] as given.</summary>
        private static XYZ Point(JObject entry, string key, Level level)
        {
            var values = entry[key] as JArray;
            if (values == null || values.Count < 2 || values.Count > 3)
            {
                throw new InvalidDataException("The point \"" + key + "\" must be [x, y] or [x, y, z] in mm: " + entry.ToString(Newtonsoft.Json.Formatting.None));
            }
            double z = values.Count == 3 ? (double)values[2] / MmPerFoot : level?.Elevation ?? 0;
            return new XYZ((double)values[0] / MmPerFoot, (double)values[1] / MmPerFoot, z);
        }

        private Level LevelOf(JObject entry)
        {
            string name = Text(entry, "level");
            return levels.TryGetValue(name, out Level level) ? level : throw new InvalidDataException("No level is named " + name + ".");
        }

        private Wall WallOf(JObject entry)
        {
            int? index = (int?)entry["wall"];
            if (index == null)
            {
                return null;
            }
            return index >= 0 && index < walls.Count ? walls[index.Value] : throw new InvalidDataException("No wall has the index " + index + ".");
        }

        private static BuiltInCategory CategoryId(JObject entry)
        {
            string name = Text(entry, "category");
            return Enum.TryParse(name, out BuiltInCategory category) && Enum.IsDefined(typeof(BuiltInCategory), category)
                ? category
                : throw new InvalidDataException("The category " + name + " is not a BuiltInCategory the stand-in has.");
        }

        private Category CategoryOf(BuiltInCategory category)
        {
            return document.Settings.Categories.get_Item(category);
        }
    }
}
