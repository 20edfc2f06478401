/*
 * Builds trees of ModelData nodes from the project's domain objects and writes them as Extensible
 * Storage entities through JtExtensibleStorage.SetStoreDataEnitys. Most go onto the document's
 * ProjectInformation; road and angle data go onto a given element. Each writer overload has a
 * RevitDateGet partner that fetches by the same entity name and rebuilds the object by matching
 * ParameterName strings. Every value travels as a string: numbers go out through ToString and come
 * back through int.Parse or double.Parse, and points go out as text. Writer and reader must agree
 * on every entity name and parameter name. RevitDateDelete removes whole entities, and OrderByName
 * and CreateCurve rebuild route curves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using ObnoRex.RevitCommon.ExpansionModule;
using ObnoRex.RevitCommon.Entity.RevitProjectInfo;
using Autodesk.Revit.DB.Architecture;
using ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.GetWaterRoomRectangle.pojo;
using ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Water;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionCommon
{
    /// <summary>
    /// 在项目信息里储存Data数据，然后需要时再拷贝复制
    /// </summary>
    public static class StoreDateInfoRepair
    {
        #region 标高信息

        /// <summary>
        /// Stores the level list as one entity named "LevelMsg" on project information. Each
        /// DFLevelMsg becomes a nested entity node keyed by its LevelName and holding seven string
        /// fields. RevitDateGet(Document, List&lt;DFLevelMsg&gt;) reads it back and identifies each
        /// field by its own name, not by the node key. No transaction is opened in this method or
        /// in any other writer in this class; only RevitDateDelete opens one.
        /// </summary>
        public static void RevitDateSet(Document Doc, List<DFLevelMsg> levelMsgss)
        {
            // Every read and write in this class targets the document's project information.
            ProjectInfo projectInfo = Doc.ProjectInformation;
            // Read access is Public and write access is Vendor, the same pair every writer here
            // uses. EntityName is the lookup key that the matching RevitDateGet passes to
            // GetStoreDataEnitys, so renaming it on one side only leaves the stored data
            // unreachable from the other.
            StoreDataSetting storeDataSetting = new StoreDataSetting()
            {
                SetDocumentation = "Elevation Information Extended Data",
                EntityName = "LevelMsg",//类别名称
                SetReadAccessLevel = Autodesk.Revit.DB.ExtensibleStorage.AccessLevel.Public,
                SetWriteAccessLevel = Autodesk.Revit.DB.ExtensibleStorage.AccessLevel.Vendor
            };
            // Top-level list of the entity; an empty input list still reaches SetStoreDataEnitys,
            // just with no child nodes.
            List<ModelData> modelDatas = new List<ModelData>();
            foreach (DFLevelMsg item in levelMsgss)
            {
                // Seven string fields per level. The reader compares each ParameterName with
                // Equals, so these literal names, including their exact casing, are the contract
                // between writer and reader.
                List<ModelData> _subModelDatas = new List<ModelData>()
                {
                    new ModelData()
                        {
                            // Level, LevelHeight and StoryHeight are written with ToString and
                            // read back with double.Parse. Both calls use the current culture, so
                            // data written where the decimal separator is a comma parses back only
                            // under a culture that uses the same separator.
                            ParameterName="level",
                            DateToStore=item.Level.ToString(),
                            SimpleType=Entity.RevitEnum.SimpleType.String
                        },
                        new ModelData()
                        {
                            ParameterName="levelName",
                            DateToStore=item.LevelName,
                            SimpleType=Entity.RevitEnum.SimpleType.String
                        },
                        new ModelData()
                        {
                            ParameterName="levelHeard",
                            DateToStore=item.LevelHeard,
                            SimpleType=Entity.RevitEnum.SimpleType.String
                        },
                        new ModelData()
                        {
                            ParameterName="levelHeight",
                            DateToStore=item.LevelHeight.ToString(),
                            SimpleType=Entity.RevitEnum.SimpleType.String
                        },
                        new ModelData()
                        {
                            ParameterName="storyHeight",
                            DateToStore=item.StoryHeight.ToString(),
                            SimpleType=Entity.RevitEnum.SimpleType.String
                        },
                        new ModelData()
                        {
                            ParameterName="uri",
                            DateToStore=item.URL,
                            SimpleType=Entity.RevitEnum.SimpleType.String
                        },
                        new ModelData()
                        {
                            ParameterName="markerLevel",
                            DateToStore=item.MarkerLevel,
                            SimpleType=Entity.RevitEnum.SimpleType.String
                        },
                };
                // The outer node takes the level name as its key, so the input's LevelName values
                // become sibling keys under "LevelMsg". The reader ignores this key and takes the
                // name from the "levelName" field instead.
                ModelData modelData = new ModelData()
                {
                    ParameterName = item.LevelName,
                    SubModelDatas = _subModelDatas,
                    SimpleType = Entity.RevitEnum.SimpleType.Entity
                };
                // Levels are added in input order; whether that order survives storage depends on
                // GetStoreDataEnitys, and the reader keeps whatever order it returns.
                modelDatas.Add(modelData);
            }
            //2.设置模型数据
            JtExtensibleStorage.SetStoreDataEnitys(Doc, projectInfo, modelDatas, storeDataSetting);
        }

        #endregion

        #region 工程信息

        /// <summary>
        /// 设置工程信息
        /// </summary>
        /// <param name="Doc"></param>
        /// <param name="dFProjectInfo"></param>
        public static void RevitDateSet(Document Doc, DFProjectInfo dFProjectInfo)
        {
            // Project details are stored flat: one entity, "DFProjectInfo", whose direct children
            // are twelve string fields with no nested nodes. That is why the reader loops over the
            // top-level list only, without descending into SubModelDatas.
            ProjectInfo projectInfo = Doc.ProjectInformation;
            // EntityName "DFProjectInfo" is the key RevitDateGet(Document, DFProjectInfo) uses;
            // the documentation text is descriptive only and plays no part in lookup.
            StoreDataSetting storeDataSetting = new StoreDataSetting()
            {
                SetDocumentation = "Project information description",
                EntityName = "DFProjectInfo",//类别名称
                SetReadAccessLevel = Autodesk.Revit.DB.ExtensibleStorage.AccessLevel.Public,
                SetWriteAccessLevel = Autodesk.Revit.DB.ExtensibleStorage.AccessLevel.Vendor
            };
            // Fields are added one by one in a fixed order; the reader matches by name, so the
            // order here has no effect on reading.
            List<ModelData> modelData = new List<ModelData>();
            modelData.Add(new ModelData()
            {
                ParameterName = "Project_name",
                DateToStore = dFProjectInfo.Project_name,
                SimpleType = Entity.RevitEnum.SimpleType.String
            });
            modelData.Add(new ModelData()
            {
                ParameterName = "Address",
                DateToStore = dFProjectInfo.Address,
                SimpleType = Entity.RevitEnum.SimpleType.String
            });
            modelData.Add(
                new ModelData()
                {
                    ParameterName = "Project_number",
                    DateToStore = dFProjectInfo.Project_number,
                    SimpleType = Entity.RevitEnum.SimpleType.String
                }
                );
            modelData.Add(
                new ModelData()
                {
                    ParameterName = "Principal",
                    DateToStore = dFProjectInfo.Principal,
                    SimpleType = Entity.RevitEnum.SimpleType.String
                }
                );
            modelData.Add(
                new ModelData()
                {
                    ParameterName = "Client_name",
                    DateToStore = dFProjectInfo.Client_name,
                    SimpleType = Entity.RevitEnum.SimpleType.String
                }
                );
            // The BasePoint_* keys carry the Measuring_* properties, and the Measuring_* keys
            // further down carry the Base_* properties. RevitDateGet maps each key back onto the
            // same crossed property, so a round trip returns every value to the property it came
            // from. Changing the mapping on only one side would swap base-point and measuring
            // values.
            modelData.Add(
                new ModelData()
                {
                    ParameterName = "BasePoint_NORTHSOUTH_PARAM",
                    DateToStore = dFProjectInfo.Measuring_NORTHSOUTH_PARAM,
                    SimpleType = Entity.RevitEnum.SimpleType.String,
                }
                );
            modelData.Add(
                new ModelData()
                {
                    ParameterName = "BasePoint_EASTWEST",
                    DateToStore = dFProjectInfo.Measuring_EASTWEST,
                    SimpleType = Entity.RevitEnum.SimpleType.String,
                }
                );
            modelData.Add(
                new ModelData()
                {
                    ParameterName = "BasePoint_ELEVATION",
                    DateToStore = dFProjectInfo.Measuring_ELEVATION,
                    SimpleType = Entity.RevitEnum.SimpleType.String,
                }
                );
            // Key Measuring_NORTHSOUTH_PARAM holds Base_NORTHSOUTH_PARAM. This follows the crossed
            // mapping described above, which the reader mirrors.
            modelData.Add(
                new ModelData()
                {
                    ParameterName = "Measuring_NORTHSOUTH_PARAM",
                    DateToStore = dFProjectInfo.Base_NORTHSOUTH_PARAM,
                    SimpleType = Entity.RevitEnum.SimpleType.String,
                }
                );
            modelData.Add(
                new ModelData()
                {
                    ParameterName = "Measuring_EASTWEST",
                    DateToStore = dFProjectInfo.Base_EASTWEST,
                    SimpleType = Entity.RevitEnum.SimpleType.String,
                }
                );
            modelData.Add(
                new ModelData()
                {
                    ParameterName = "Measuring_ELEVATION",
                    DateToStore = dFProjectInfo.Base_ELEVATION,
                    SimpleType = Entity.RevitEnum.SimpleType.String,
                }
                );
            // Angle is already a string on DFProjectInfo and is stored without conversion, like
            // every other field of this entity.
            modelData.Add(
                new ModelData()
                {
                    ParameterName = "Angle",
                    DateToStore = dFProjectInfo.Angle,
                    SimpleType = Entity.RevitEnum.SimpleType.String,
                }
                );
            // Any null property on dFProjectInfo reaches SetStoreDataEnitys as a null DateToStore;
            // this method does no checks of its own.
            JtExtensibleStorage.SetStoreDataEnitys(Doc, projectInfo, modelDatas: modelData, storeDataSetting: storeDataSetting);
        }

        #endregion

        #region 设置全局经济指标

        /// <summary>
        /// 设置全局经济指标
        /// </summary>
        /// <param name="Doc"></param>
        /// <param name="dFEconomicIndexInfo"></param>
        public static void RevitDateSet(Document Doc, DFEconomicIndexInfo dFEconomicIndexInfo)
        {
            // The four economic figures are already strings on DFEconomicIndexInfo, so they are
            // stored without any numeric conversion under the flat entity "DFEconomicIndexInfo".
            // RevitDateGet(Document, DFEconomicIndexInfo) assigns them back as strings.
            ProjectInfo projectInfo = Doc.ProjectInformation;
            StoreDataSetting storeDataSetting = new StoreDataSetting()
            {
                SetDocumentation = "Set general economic indicators",
                EntityName = "DFEconomicIndexInfo",//类别名称
                SetReadAccessLevel = Autodesk.Revit.DB.ExtensibleStorage.AccessLevel.Public,
                SetWriteAccessLevel = Autodesk.Revit.DB.ExtensibleStorage.AccessLevel.Vendor
            };

            // Flat list again: the reader walks only the top level and matches the four names with
            // Equals.
            List<ModelData> modelData = new List<ModelData>();
            modelData.Add(new ModelData()
            {
                ParameterName = "ConstructionArea",
                DateToStore = dFEconomicIndexInfo.ConstructionArea,
                SimpleType = Entity.RevitEnum.SimpleType.String
            });
            modelData.Add(new ModelData()
            {
                ParameterName = "VolumeRate",
                DateToStore = dFEconomicIndexInfo.VolumeRate,
                SimpleType = Entity.RevitEnum.SimpleType.String
            }
                );
            modelData.Add(
                new ModelData()
                {
                    ParameterName = "BuildingDensity",
                    DateToStore = dFEconomicIndexInfo.BuildingDensity,
                    SimpleType = Entity.RevitEnum.SimpleType.String
                }
                );
            modelData.Add(
                new ModelData()
                {
                    ParameterName = "GreenAreaRatio",
                    DateToStore = dFEconomicIndexInfo.GreenAreaRatio,
                    SimpleType = Entity.RevitEnum.SimpleType.String
                }
                );

            JtExtensibleStorage.SetStoreDataEnitys(Doc, projectInfo, modelDatas: modelData, storeDataSetting: storeDataSetting);
        }

        #endregion

        #region 图纸楼层信息
        /// <summary>
        /// 图纸楼层信息
        /// </summary>
        /// <param name="Doc"></param>
        /// <param name="dFDwgMsgs"></param>
        public static void RevitDateSet(Document Doc, List<DFDwgMsg> dFDwgMsgs)
        {
            // Drawing-floor records are stored under "DwgMsg", one nested node per DFDwgMsg. Each
            // node holds ViewID, ViewName and uri as strings, and RevitDateGet(Document,
            // List<DFDwgMsg>) rebuilds one DFDwgMsg per node.
            ProjectInfo projectInfo = Doc.ProjectInformation;
            StoreDataSetting storeDataSetting = new StoreDataSetting()
            {
                SetDocumentation = "Drawing floor information",
                EntityName = "DwgMsg",//类别名称
                SetReadAccessLevel = Autodesk.Revit.DB.ExtensibleStorage.AccessLevel.Public,
                SetWriteAccessLevel = Autodesk.Revit.DB.ExtensibleStorage.AccessLevel.Vendor
            };
            List<ModelData> modelDatas = new List<ModelData>();
            foreach (DFDwgMsg item in dFDwgMsgs)
            {
                // ViewId is stored as given, with no ToString, so it is already a string on
                // DFDwgMsg; the reader assigns it back unchanged.
                List<ModelData> _subModelDatas = new List<ModelData>()
                {
                     new ModelData()
                        {
                            ParameterName="ViewID",
                            DateToStore=item.ViewId,
                            SimpleType=Entity.RevitEnum.SimpleType.String
                        },
                        new ModelData()
                        {
                            ParameterName="ViewName",
                            DateToStore=item.ViewName,
                            SimpleType=Entity.RevitEnum.SimpleType.String
                        },
                        new ModelData()
                        {
                            ParameterName="uri",
                            DateToStore=item.URL,
                            SimpleType=Entity.RevitEnum.SimpleType.String
                        },
                };

                // Keyed by ViewName. The reader ignores the key and reads ViewName from the
                // "ViewName" field.
                ModelData modelData = new ModelData()
                {
                    ParameterName = item.ViewName,
                    SubModelDatas = _subModelDatas,
                    SimpleType = Entity.RevitEnum.SimpleType.Entity
                };
                modelDatas.Add(modelData);
            }
            //2.设置模型数据
            JtExtensibleStorage.SetStoreDataEnitys(Doc, projectInfo, modelDatas, storeDataSetting);
        }

        #endregion

        #region 场地高程坐标点信息
        /// <summary>
        /// 场地高程坐标点信息
        /// </summary>
        /// <param name="Doc"></param>
        /// <param name="dFPlatInfo"></param>
        public static void RevitDateSet(Document Doc, DFPlatInfo dFPlatInfo)
        {
            // Site points are stored under "DFPlatInfo": a "Plat" field with the element id,
            // followed by point chunks that SplitList produces with a limit of 250 and the prefix
            // "坐标". RevitDateGet(Document, DFPlatInfo) recognises chunks only by that prefix
            // appearing in the node name, so the prefix must stay in step with the reader.
            ProjectInfo projectInfo = Doc.ProjectInformation;
            StoreDataSetting storeDataSetting = new StoreDataSetting()
            {
                SetDocumentation = "Elevation coordinate information",
                EntityName = "DFPlatInfo",//类别名称
                SetReadAccessLevel = Autodesk.Revit.DB.ExtensibleStorage.AccessLevel.Public,
                SetWriteAccessLevel = Autodesk.Revit.DB.ExtensibleStorage.AccessLevel.Vendor
            };

            List<ModelData> modelDatas = new List<ModelData>()
            {
                new ModelData()
                {
                    // PlatId.ToString() writes the integer value of the ElementId, and the reader
                    // rebuilds it with new ElementId(int.Parse(...)).
                    ParameterName = "Plat",
                    DateToStore=dFPlatInfo.PlatId.ToString(),
                    SimpleType=Entity.RevitEnum.SimpleType.String
                }
            };
            //坐标点列表过长，需要拆分处理（暂定250个）
            Dictionary<string, List<XYZ>> pointss = JtExtensibleStorage.SplitList(dFPlatInfo.Points, 250, "坐标");
            // The point counter is declared outside the chunk loop, so point names keep counting
            // across chunks. With two chunks of 3 and 2 points, the names are 点1, 点2 and 点3 in the
            // first chunk and 点4 and 点5 in the second, so no name repeats anywhere in the entity.
            int Ins = 0;
            foreach (var item in pointss)
            {
                List<ModelData> POints = new List<ModelData>();
                foreach (XYZ point in item.Value)
                {
                    // Each point is written with XYZ.ToString and read back with the CovertXYZ
                    // extension, so those two formats must stay compatible.
                    var _tempPoint = point;
                    Ins++;
                    ModelData PointMD = new ModelData()
                    {
                        ParameterName = "点" + Ins,
                        DateToStore = _tempPoint.ToString(),
                        SimpleType = Entity.RevitEnum.SimpleType.String
                    };
                    POints.Add(PointMD);
                }

                // The chunk node takes the key SplitList produced; that key is what the reader
                // tests for the "坐标" substring.
                var modelData = new ModelData()
                {
                    ParameterName = item.Key,
                    SubModelDatas = POints,
                    SimpleType = Entity.RevitEnum.SimpleType.Entity
                };
                modelDatas.Add(modelData);

            }

            //2.设置模型数据
            JtExtensibleStorage.SetStoreDataEnitys(Doc, projectInfo, modelDatas, storeDataSetting);
        }

    #endregion

        #region 楼座信息

        /// <summary>
        /// 楼座信息
        /// </summary>
        /// <param name="Doc"></param>
        /// <param name="dFBuildingBlockInfo"></param>
        public static void RevitDateSet(Document Doc, DFBuildingBlockInfo dFBuildingBlockInfo)
        {
            // Each building is written to its own entity whose name is "楼座" followed by
            // BuildingName with every '#' and '-' removed, so several buildings can be stored side
            // by side on project information. RevitDateGet(Document, List<DFBuildingBlockInfo>)
            // finds them again by looking for "楼座" in schema names.
            var projectInfo = Doc.ProjectInformation;

            // Example: BuildingName "3#-1" yields the entity name "楼座31". Names that differ only
            // by '#' or '-', such as "31" and "3-1", yield the same entity name, so both writes
            // target one entity. Every other character passes through unchanged.
            var storeDataSetting = new StoreDataSetting()
            {
                SetDocumentation = "Set building information",
                EntityName = "楼座" + dFBuildingBlockInfo.BuildingName.Replace("#", "").Replace("-", ""),//类别名称
                SetReadAccessLevel = Autodesk.Revit.DB.ExtensibleStorage.AccessLevel.Public,
                SetWriteAccessLevel = Autodesk.Revit.DB.ExtensibleStorage.AccessLevel.Vendor
            };
            // Numeric fields are written with ToString and parsed back with double.Parse or
            // int.Parse, so they carry the same current-culture dependency as the level data.
            // BuildingCenterPoint goes through XYZ.ToString and comes back through CovertXYZ.
            List<ModelData> modelData = new List<ModelData>()
            {
                new ModelData()
                {
                    ParameterName = "BuildingName",
                    DateToStore = dFBuildingBlockInfo.BuildingName,
                    SimpleType = Entity.RevitEnum.SimpleType.String
                },
                new ModelData()
                {
                    ParameterName = "BuildingHeight",
                    DateToStore = dFBuildingBlockInfo.BuildingHeight.ToString(),
                    SimpleType = Entity.RevitEnum.SimpleType.String
                },
                new ModelData()
                {
                    ParameterName = "BuildingElevation",
                    DateToStore = dFBuildingBlockInfo.BuildingElevation.ToString(),
                    SimpleType = Entity.RevitEnum.SimpleType.String
                },
                new ModelData()
                {
                    ParameterName = "BuildingCenterPoint",
                    DateToStore = dFBuildingBlockInfo.BuildingCenterPoint.ToString(),
                    SimpleType = Entity.RevitEnum.SimpleType.String
                },
                new ModelData()
                {
                    ParameterName = "NatureOfUse",
                    DateToStore = dFBuildingBlockInfo.NatureOfUse.ToString(),
                    SimpleType = Entity.RevitEnum.SimpleType.String
                },
                new ModelData()
                {
                    ParameterName = "NumberOfOnTheGround",
                    DateToStore = dFBuildingBlockInfo.NumberOfOnTheGround.ToString(),
                    SimpleType = Entity.RevitEnum.SimpleType.String
                },
                new ModelData()
                {
                    ParameterName = "NumberOfUnderground",
                    DateToStore = dFBuildingBlockInfo.NumberOfUnderground.ToString(),
                    SimpleType = Entity.RevitEnum.SimpleType.String
                } ,
                 new ModelData()
                {
                    ParameterName = "AreaOfOnTheGround",
                    DateToStore = dFBuildingBlockInfo.AreaOfOnTheGround.ToString(),
                    SimpleType = Entity.RevitEnum.SimpleType.String
                },
                 new ModelData()
                {
                    ParameterName = "AreaOfUnderground",
                    DateToStore = dFBuildingBlockInfo.AreaOfUnderground.ToString(),
                    SimpleType = Entity.RevitEnum.SimpleType.String
                }
            };
            // Door nodes are numbered from 1 within this building only ("DoorInfo1", "DoorInfo2",
            // ...). The reader picks them out by the "DoorInfo" substring and reads their fields
            // by substring match as well.
            int Ins = 0;
            foreach (DFLoadDoorInfo item in dFBuildingBlockInfo.EntranceDoors)
            {
                // The counter is incremented before the node is built, so the first door is
                // "DoorInfo1" and not "DoorInfo0".
                Ins++;
                // Same seven fields, in the same order, as the standalone door writer
                // RevitDateSet(Document, List<DFLoadDoorInfo>). Point and the two orientation
                // vectors go through XYZ.ToString.
                List<ModelData> _subModelDatas = new List<ModelData>()
                {
                     new ModelData()
                        {
                            ParameterName="InsId",
                            DateToStore=item.InsId.ToString(),
                            SimpleType=Entity.RevitEnum.SimpleType.String
                        },
                        new ModelData()
                        {
                            ParameterName="ToRoom",
                            DateToStore=item.ToRoom,
                            SimpleType=Entity.RevitEnum.SimpleType.String
                        },
                        new ModelData()
                        {
                            ParameterName="FromRoom",
                            DateToStore=item.FromRoom,
                            SimpleType=Entity.RevitEnum.SimpleType.String
                        },
                        new ModelData()
                        {
                            ParameterName="Point",
                            DateToStore=item.Point.ToString(),
                            SimpleType=Entity.RevitEnum.SimpleType.String
                        },
                        new ModelData()
                        {
                            ParameterName="FacingOrientation",
                            DateToStore=item.FacingOrientation.ToString(),
                            SimpleType=Entity.RevitEnum.SimpleType.String
                        },
                        new ModelData()
                        {
                            ParameterName="HandOrientation",
                            DateToStore=item.HandOrientation.ToString(),
                            SimpleType=Entity.RevitEnum.SimpleType.String
                        },
                        new ModelData()
                        {
                            ParameterName="Angle",
                            DateToStore=item.Angle,
                            SimpleType=Entity.RevitEnum.SimpleType.String
                        },
                };

                ModelData modelData1 = new ModelData()
                {
                    ParameterName = "DoorInfo" + Ins,
                    SubModelDatas = _subModelDatas,
                    SimpleType = Entity.RevitEnum.SimpleType.Entity
                };
                // Door nodes sit beside the scalar building fields in the same top-level list; the
                // reader tells them apart only by name.
                modelData.Add(modelData1);
            }
            //2.设置模型数据
            JtExtensibleStorage.SetStoreDataEnitys(Doc, projectInfo, modelData, storeDataSetting);
        }

        #endregion

        #region 道路信息

        /// <summary>
        /// 道路信息
        /// </summary>
        /// <param name="Doc"></param>
        /// <param name="elementId"></param>
        /// <param name="dFRoadInfo"></param>
        public static void RevitDateSet(Document Doc, ElementId elementId, DFRoadInfo dFRoadInfo)
        {
            // Road data is attached to the element given by elementId rather than to project
            // information, so each road element carries its own "DFRoadInfo" entity and
            // RevitDateGet must be called with the same id. Doc.GetElement returns null for an id
            // not in the document, and that null is passed straight on to SetStoreDataEnitys.
            Element element = Doc.GetElement(elementId);
            StoreDataSetting storeDataSetting = new StoreDataSetting()
            {
                SetDocumentation = "Road information",
                EntityName = "DFRoadInfo",//类别名称
                SetReadAccessLevel = Autodesk.Revit.DB.ExtensibleStorage.AccessLevel.Public,
                SetWriteAccessLevel = Autodesk.Revit.DB.ExtensibleStorage.AccessLevel.Vendor
            };
            // CurveType is written on every call; every other road field is optional and depends
            // on the checks below.
            List<ModelData> modelData = new List<ModelData>()
            {
                new ModelData()
                {
                    ParameterName = "CurveType",
                    DateToStore = dFRoadInfo.CurveType,
                    SimpleType = Entity.RevitEnum.SimpleType.String
                }
            };
            // ArcRadius is written only when it is nonzero. On read, a missing key leaves the
            // target's ArcRadius as it was, so a road stored with radius 0 and one stored without
            // a radius read back the same way.
            if (dFRoadInfo.ArcRadius != 0)
            {
                modelData.Add(new ModelData()
                {
                    ParameterName = "ArcRadius",
                    DateToStore = dFRoadInfo.ArcRadius.ToString(),
                    SimpleType = Entity.RevitEnum.SimpleType.String
                });
            }
            // Arc points are skipped when null, and the reader assigns them only when their key is
            // present.
            if (dFRoadInfo.ArcMidPoint != null)
            {
                modelData.Add(new ModelData()
                {
                    ParameterName = "ArcMidPoint",
                    DateToStore = dFRoadInfo.ArcMidPoint.ToString(),
                    SimpleType = Entity.RevitEnum.SimpleType.String
                });
            }
            if (dFRoadInfo.ArcCenter != null)
            {
                modelData.Add(new ModelData()
                {
                    ParameterName = "ArcCenter",
                    DateToStore = dFRoadInfo.ArcCenter.ToString(),
                    SimpleType = Entity.RevitEnum.SimpleType.String
                });
            }
            // The tessellation list is written only when it has at least one point. Point names
            // restart at 点1 for each list, which works because each list is its own nested node.
            if (dFRoadInfo.CurveTessellate != null && dFRoadInfo.CurveTessellate.Count > 0)
            {
                var Ins = 0;
                List<ModelData> sub_Ins = new List<ModelData>();
                foreach (var item_2 in dFRoadInfo.CurveTessellate)
                {
                    var tempPoint = item_2;
                    // Incremented before use, so the first point of each list is 点1.
                    Ins++;
                    ModelData PointMD = new ModelData()
                    {
                        ParameterName = "点" + Ins,
                        DateToStore = tempPoint.ToString(),
                        SimpleType = Entity.RevitEnum.SimpleType.String
                    };
                    sub_Ins.Add(PointMD);
                }
                // The reader matches this node with Equals("CurveTessellate"), so the suffixed
                // lists further down are not mistaken for it.
                ModelData modelData2 = new ModelData()
                {
                    ParameterName = "CurveTessellate",
                    SubModelDatas = sub_Ins,
                    SimpleType = Entity.RevitEnum.SimpleType.Entity
                };
                modelData.Add(modelData2);
            }
            // Unlike the tessellation lists, DoubleMidPoint is written whenever it is non-null, so
            // an empty list produces a "DoubleMidPoint" node with no children, and reading that
            // node yields an empty list.
            if (dFRoadInfo.DoubleMidPoint != null)
            {
                var Ins = 0;
                List<ModelData> sub_Ins = new List<ModelData>();
                foreach (var item_2 in dFRoadInfo.DoubleMidPoint)
                {
                    var tempPoint = item_2;
                    Ins++;
                    ModelData PointMD = new ModelData()
                    {
                        ParameterName = "点" + Ins,
                        DateToStore = tempPoint.ToString(),
                        SimpleType = Entity.RevitEnum.SimpleType.String
                    };
                    sub_Ins.Add(PointMD);
                }
                ModelData modelData2 = new ModelData()
                {
                    ParameterName = "DoubleMidPoint",
                    SubModelDatas = sub_Ins,
                    SimpleType = Entity.RevitEnum.SimpleType.Entity
                };
                modelData.Add(modelData2);
            }
            // Stored under its own key. The reader matches "CurveTessellate_1" with Contains,
            // while plain "CurveTessellate" is matched with Equals, so neither check picks up the
            // other's node.
            if (dFRoadInfo.CurveTessellate_1 != null && dFRoadInfo.CurveTessellate_1.Count > 0)
            {
                var Ins = 0;
                List<ModelData> sub_Ins = new List<ModelData>();
                foreach (var item_2 in dFRoadInfo.CurveTessellate_1)
                {
                    var tempPoint = item_2;
                    Ins++;
                    ModelData PointMD = new ModelData()
                    {
                        ParameterName = "点" + Ins,
                        DateToStore = tempPoint.ToString(),
                        SimpleType = Entity.RevitEnum.SimpleType.String
                    };
                    sub_Ins.Add(PointMD);
                }
                ModelData modelData2 = new ModelData()
                {
                    ParameterName = "CurveTessellate_1",
                    SubModelDatas = sub_Ins,
                    SimpleType = Entity.RevitEnum.SimpleType.Entity
                };
                modelData.Add(modelData2);
            }
            // Same layout for the second suffixed list; its points are read back into
            // CurveTessellate_2 only.
            if (dFRoadInfo.CurveTessellate_2 != null && dFRoadInfo.CurveTessellate_2.Count > 0)
            {
                var Ins = 0;
                List<ModelData> sub_Ins = new List<ModelData>();
                foreach (var item_2 in dFRoadInfo.CurveTessellate_2)
                {
                    var tempPoint = item_2;
                    Ins++;
                    ModelData PointMD = new ModelData()
                    {
                        ParameterName = "点" + Ins,
                        DateToStore = tempPoint.ToString(),
                        SimpleType = Entity.RevitEnum.SimpleType.String
                    };
                    sub_Ins.Add(PointMD);
                }
                ModelData modelData2 = new ModelData()
                {
                    ParameterName = "CurveTessellate_2",
                    SubModelDatas = sub_Ins,
                    SimpleType = Entity.RevitEnum.SimpleType.Entity
                };
                modelData.Add(modelData2);
            }
            //2.设置模型数据
            JtExtensibleStorage.SetStoreDataEnitys(Doc, element, modelData, storeDataSetting);
        }

        #endregion

        #region 入户门信息

        /// <summary>
        /// 入户门信息
        /// </summary>
        /// <param name="Doc"></param>
        /// <param name="dFLoadDoors"></param>
        public static void RevitDateSet(Document Doc, List<DFLoadDoorInfo> dFLoadDoors)
        {
            // Stores a flat list of entrance doors under "DFLoadDoorInfo" on project information,
            // one node per door named "DoorInfo" plus a counter starting at 1, in input order.
            ProjectInfo projectInfo = Doc.ProjectInformation;
            StoreDataSetting storeDataSetting = new StoreDataSetting()
            {
                SetDocumentation = "EntranceDoors",
                EntityName = "DFLoadDoorInfo",//类别名称
                SetReadAccessLevel = Autodesk.Revit.DB.ExtensibleStorage.AccessLevel.Public,
                SetWriteAccessLevel = Autodesk.Revit.DB.ExtensibleStorage.AccessLevel.Vendor
            };

            #region 数据准备
            int Ins = 0;
            List<ModelData> modelDatas = new List<ModelData>();
            // Each door produces one nested node whatever its contents; a null ToRoom, FromRoom or
            // Angle is stored as a null value, while a null Point or orientation throws at its
            // ToString call.
            foreach (DFLoadDoorInfo item in dFLoadDoors)
            {
                Ins++;
                List<ModelData> _subModelDatas = new List<ModelData>()
                {
                     new ModelData()
                        {
                            ParameterName="InsId",
                            DateToStore=item.InsId.ToString(),
                            SimpleType=Entity.RevitEnum.SimpleType.String
                        },
                        new ModelData()
                        {
                            ParameterName="ToRoom",
                            DateToStore=item.ToRoom,
                            SimpleType=Entity.RevitEnum.SimpleType.String
                        },
                        new ModelData()
                        {
                            ParameterName="FromRoom",
                            DateToStore=item.FromRoom,
                            SimpleType=Entity.RevitEnum.SimpleType.String
                        },
                        new ModelData()
                        {
                            ParameterName="Point",
                            DateToStore=item.Point.ToString(),
                            SimpleType=Entity.RevitEnum.SimpleType.String
                        },
                        new ModelData()
                        {
                            ParameterName="FacingOrientation",
                            DateToStore=item.FacingOrientation.ToString(),
                            SimpleType=Entity.RevitEnum.SimpleType.String
                        },
                        new ModelData()
                        {
                            ParameterName="HandOrientation",
                            DateToStore=item.HandOrientation.ToString(),
                            SimpleType=Entity.RevitEnum.SimpleType.String
                        },
                        new ModelData()
                        {
                            ParameterName="Angle",
                            DateToStore=item.Angle,
                            SimpleType=Entity.RevitEnum.SimpleType.String
                        },
                };

                // Node names depend only on position in the input list, not on the door's InsId,
                // so reordering the list renames the nodes.
                ModelData modelData = new ModelData()
                {
                    ParameterName = "DoorInfo" + Ins,
                    SubModelDatas = _subModelDatas,
                    SimpleType = Entity.RevitEnum.SimpleType.Entity
                };
                modelDatas.Add(modelData);
            }
            #endregion

            //2.设置模型数据
            JtExtensibleStorage.SetStoreDataEnitys(Doc, projectInfo, modelDatas, storeDataSetting);
        }

        #endregion

        #region 单指标信息

        /// <summary>
        /// 单指标信息
        /// </summary>
        /// <param name="Doc"></param>
        /// <param name="dFSingleIndexInfo"></param>
        public static void RevitDateSet(Document Doc, DFSingleIndexInfo dFSingleIndexInfo)
        {
            // Single-building indicators are stored flat under "DFSingleIndexInfo". Name and
            // NatureOfUse are strings; the floor counts are parsed back with int.Parse and the
            // areas with double.Parse.
            ProjectInfo projectInfo = Doc.ProjectInformation;
            StoreDataSetting storeDataSetting = new StoreDataSetting()
            {
                SetDocumentation = "Set individual economic indicators",
                EntityName = "DFSingleIndexInfo",//类别名称
                SetReadAccessLevel = Autodesk.Revit.DB.ExtensibleStorage.AccessLevel.Public,
                SetWriteAccessLevel = Autodesk.Revit.DB.ExtensibleStorage.AccessLevel.Vendor
            };

            // The six fields are matched by name on read, so the order here does not matter.
            List<ModelData> modelDatas = new List<ModelData>()
            {
                new ModelData()
                {
                    ParameterName = "Name",
                    DateToStore = dFSingleIndexInfo.Name,
                    SimpleType = Entity.RevitEnum.SimpleType.String
                },
                new ModelData()
                {
                    ParameterName = "NatureOfUse",
                    DateToStore = dFSingleIndexInfo.NatureOfUse,
                    SimpleType = Entity.RevitEnum.SimpleType.String
                },
                new ModelData()
                {
                    ParameterName = "NumberOfUnderground",
                    DateToStore = dFSingleIndexInfo.NumberOfUnderground.ToString(),
                    SimpleType = Entity.RevitEnum.SimpleType.String
                },
                new ModelData()
                {
                    ParameterName = "NumberOfOnTheGround",
                    DateToStore = dFSingleIndexInfo.NumberOfOnTheGround.ToString(),
                    SimpleType = Entity.RevitEnum.SimpleType.String
                },
                new ModelData()
                {
                    ParameterName = "AreaOfUnderground",
                    DateToStore = dFSingleIndexInfo.AreaOfUnderground.ToString(),
                    SimpleType = Entity.RevitEnum.SimpleType.String
                },
                new ModelData()
                {
                    ParameterName = "AreaOfOnTheGround",
                    DateToStore = dFSingleIndexInfo.AreaOfOnTheGround.ToString(),
                    SimpleType = Entity.RevitEnum.SimpleType.String
                },
            };
            //2.设置模型数据
            JtExtensibleStorage.SetStoreDataEnitys(Doc, projectInfo, modelDatas, storeDataSetting);
        }

        #endregion

        #region 车位信息

        /// <summary>
        /// 车库信息
        /// </summary>
        /// <param name="Doc"></param>
        /// <param name="dFGarageInfo"></param>
        public static void RecitDateSet(Document Doc, DFGarageInfo dFGarageInfo)
        {
            // Called as RecitDateSet. The reader is RevitDateGet(Document, DFGarageInfo), which
            // parses the count back with int.Parse.
            ProjectInfo projectInfo = Doc.ProjectInformation;
            StoreDataSetting storeDataSetting = new StoreDataSetting()
            {
                SetDocumentation = "Set garage information",
                EntityName = "DFGarageInfo",//类别名称
                SetReadAccessLevel = Autodesk.Revit.DB.ExtensibleStorage.AccessLevel.Public,
                SetWriteAccessLevel = Autodesk.Revit.DB.ExtensibleStorage.AccessLevel.Vendor
            };

            // Only ParkingSpaceNumber is stored; the entity has this one field.
            List<ModelData> modelDatas = new List<ModelData>()
            {
                new ModelData()
                {
                    ParameterName = "ParkingSpaceNumber",
                    DateToStore = dFGarageInfo.ParkingSpaceNumber.ToString(),
                    SimpleType = Entity.RevitEnum.SimpleType.String
                }
            };
            //2.设置模型数据
            JtExtensibleStorage.SetStoreDataEnitys(Doc, projectInfo, modelDatas, storeDataSetting);
        }

        #endregion

        #region RecitDateSet: 设置围护结构传热系数

        /// <summary>
        /// 设置围护结构传热系数
        /// </summary>
        /// <param name="Doc"></param>
        /// <param name="dFHeatTransferCoefficients"></param>
        public static void RecitDateSet(Document Doc, List<DFHeatTransferCoefficient> dFHeatTransferCoefficients)
        {
            // Each coefficient becomes a node named after its BuildingEnvelope, and that node
            // holds one field with the same name and the Coefficient string as its value. Envelope
            // names therefore act as keys at two levels under "heat_transfer_coefficient", and two
            // items with the same envelope name produce two nodes with the same key.
            ProjectInfo projectInfo = Doc.ProjectInformation;
            StoreDataSetting storeDataSetting = new StoreDataSetting()
            {
                SetDocumentation = "Set the peripheral structure heat transfer coefficient",
                EntityName = "heat_transfer_coefficient",//类别名称
                SetReadAccessLevel = Autodesk.Revit.DB.ExtensibleStorage.AccessLevel.Public,
                SetWriteAccessLevel = Autodesk.Revit.DB.ExtensibleStorage.AccessLevel.Vendor
            };
            List<ModelData> modelDatas = new List<ModelData>();

            foreach (DFHeatTransferCoefficient item in dFHeatTransferCoefficients)
            {
                List<ModelData> subModelDatas = new List<ModelData>()
                {
                    new ModelData()
                    {
                        // Coefficient is stored without ToString, so it is already a string on
                        // DFHeatTransferCoefficient.
                        ParameterName = item.BuildingEnvelope,
                        DateToStore = item.Coefficient,
                        SimpleType = Entity.RevitEnum.SimpleType.String
                    }
                };

                ModelData modelData2 = new ModelData()
                {
                    ParameterName = item.BuildingEnvelope,
                    SubModelDatas = subModelDatas,
                    SimpleType = Entity.RevitEnum.SimpleType.Entity
                };
                modelDatas.Add(modelData2);
            }

            //2.设置模型数据
            JtExtensibleStorage.SetStoreDataEnitys(Doc, projectInfo, modelDatas, storeDataSetting);
        }

        #endregion
        #region 设置卸载构建信息
        /// <summary>
        /// 设置卸载做法信息
        /// </summary>
        /// <param name="Doc"></param>
        /// <param name="unloadInfos"></param>
        /// <param name="entityName"></param>
        public static void RevitDateSet(Document Doc, List<DFUnloadInfo> unloadInfos,string entityName)
        {
            // The caller chooses the entity name, so several unload sets can live side by side,
            // and RevitDateGet(Document, List<DFUnloadInfo>, string) must be given the same name.
            // Items are split into chunks by SplitList with a limit of 250 and the prefix "卸载做法",
            // which gives three levels: a chunk node, one node per wall, then the three id fields.
            ProjectInfo projectInfo = Doc.ProjectInformation;
            StoreDataSetting storeDataSetting = new StoreDataSetting()
            {
                SetDocumentation = "Set uninstall practice information",
                EntityName = entityName,//类别名称
                SetReadAccessLevel = Autodesk.Revit.DB.ExtensibleStorage.AccessLevel.Public,
                SetWriteAccessLevel = Autodesk.Revit.DB.ExtensibleStorage.AccessLevel.Vendor
            };
            List<ModelData> modelDatas = new List<ModelData>();
            var Ins = 0;
            // Each dictionary entry becomes one chunk node; the reader walks every chunk node
            // without checking its name.
            Dictionary<string, List<DFUnloadInfo>> unloadInfoss = JtExtensibleStorage.SplitList(unloadInfos,250,"卸载做法");
            foreach (var item in unloadInfoss)
            {
                List<ModelData> subUnloadInfos = new List<ModelData>();
                foreach (var item1 in item.Value)
                {
                    DFUnloadInfo item2 = item1;
                    Ins++;
                    // The three ids are written with ToString and read back with int.Parse,
                    // matched by exact name in a switch.
                    List<ModelData> _subModelDatas = new List<ModelData>()
                {
                     new ModelData()
                        {
                            ParameterName="wallId",
                            DateToStore=item2.WallId.ToString(),
                            SimpleType=Entity.RevitEnum.SimpleType.String
                        },
                         new ModelData()
                        {
                            ParameterName="newTypeId",
                            DateToStore=item2.NewTypeId.ToString(),
                            SimpleType=Entity.RevitEnum.SimpleType.String
                        },
                          new ModelData()
                        {
                            ParameterName="oldTypeId",
                            DateToStore=item2.OldTypeId.ToString(),
                            SimpleType=Entity.RevitEnum.SimpleType.String
                        },
                };

                    // Wall nodes are named "F" followed by the wall id, so WallId 1024 gives
                    // "F1024". Two items with the same WallId in one chunk produce the same node
                    // name. The reader ignores this key and takes the id from the "wallId" field.
                    ModelData modelData = new ModelData()
                    {
                        ParameterName = "F" + item2.WallId.ToString(),
                        SubModelDatas = _subModelDatas,
                        SimpleType = Entity.RevitEnum.SimpleType.Entity
                    };
                    subUnloadInfos.Add(modelData);
                }
                // The chunk node keeps SplitList's key as its name, and the wall nodes are nested
                // under it.
                ModelData _modelData = new ModelData()
                {
                    ParameterName =  item.Key,
                    SubModelDatas = subUnloadInfos,
                    SimpleType = Entity.RevitEnum.SimpleType.Entity
                };
                modelDatas.Add(_modelData);
            }
            //2.设置模型数据
            JtExtensibleStorage.SetStoreDataEnitys(Doc, projectInfo, modelDatas, storeDataSetting);
        }

        #endregion
        #region 保存房间夹角值信息
        /// <summary>
        /// 夹角值信息
        /// </summary>
        /// <param name="Doc"></param>
        /// <param name="elementId"></param>
        /// <param name="angleValueInfo"></param>
        public static void RevitDateSet(Document Doc, ElementId elementId, DFAngleValueInfoEntity angleValueInfo)
        {
            // Attached to the element given by elementId under "DFAngleValueInfo". ElementId is
            // written on every call, while MemberId and MemberConId are written only when they are
            // neither null nor empty.
            Element element = Doc.GetElement(elementId);
            StoreDataSetting storeDataSetting = new StoreDataSetting()
            {
                SetDocumentation = "AngleValueInfoEntity information",
                EntityName = "DFAngleValueInfo",//类别名称
                SetReadAccessLevel = Autodesk.Revit.DB.ExtensibleStorage.AccessLevel.Public,
                SetWriteAccessLevel = Autodesk.Revit.DB.ExtensibleStorage.AccessLevel.Vendor
            };
            List<ModelData> modelData = new List<ModelData>()
            {
                new ModelData()
                {
                    ParameterName = "ElementId",
                    DateToStore = angleValueInfo.ElementId.ToString(),
                    SimpleType = Entity.RevitEnum.SimpleType.String
                }
            };
            // A null or empty id is skipped rather than stored as an empty string, so on read the
            // property keeps whatever value the caller's object already had.
            if (!string.IsNullOrEmpty(angleValueInfo.MemberId))
            {
                modelData.Add(new ModelData()
                {
                    ParameterName = "MemberId",
                    DateToStore = angleValueInfo.MemberId.ToString(),
                    SimpleType = Entity.RevitEnum.SimpleType.String
                });
            }
            if (!string.IsNullOrEmpty(angleValueInfo.MemberConId))
            {
                modelData.Add(new ModelData()
                {
                    ParameterName = "MemberConId",
                    DateToStore = angleValueInfo.MemberConId.ToString(),
                    SimpleType = Entity.RevitEnum.SimpleType.String
                });
            }
            //2.设置模型数据
            JtExtensibleStorage.SetStoreDataEnitys(Doc, element, modelData, storeDataSetting);
        }

        #endregion
        #region 管井竖向分区信息

        /// <summary>
        /// 管井竖向分区信息
        /// </summary>
        /// <param name="Doc"></param>
        /// <param name="levelMsgss"></param>
        public static void RevitDateSet(Document Doc, List<DFTubePartitionInfo> levelMsgss)
        {
            // Wraps the whole build-and-store in try/catch. Any exception, including a
            // NullReferenceException from ToString on a null string field, is shown through
            // JtException.ShowExceptionMessage and not rethrown, so the caller sees no exception,
            // and if the failure comes before SetStoreDataEnitys nothing is written.
            try
            {
                ProjectInfo projectInfo = Doc.ProjectInformation;
                StoreDataSetting storeDataSetting = new StoreDataSetting()
                {
                    SetDocumentation = "Set up the information storage of pipe well riser partition",
                    EntityName = "DFTubePartitionInfo",//类别名称
                    SetReadAccessLevel = Autodesk.Revit.DB.ExtensibleStorage.AccessLevel.Public,
                    SetWriteAccessLevel = Autodesk.Revit.DB.ExtensibleStorage.AccessLevel.Vendor
                };
                List<ModelData> modelDatas = new List<ModelData>();
                foreach (DFTubePartitionInfo item in levelMsgss)
                {
                    // LevelIds are joined with a comma after every id, so [3, 5, 8] becomes
                    // "3,5,8," with a trailing comma, and an empty list becomes an empty string.
                    // The reader splits this string again with WaterString.SpiltIds on ','.
                    StringBuilder datalevelIds = new StringBuilder();
                    foreach (int level in item.LevelIds)
                    {
                        datalevelIds.Append(level.ToString() + ",");
                    }
                    // Fourteen string fields. The numeric ones (level ids, elevations, SumMeter,
                    // LayerNumber, Pressure and the two heights) are parsed back by name with
                    // int.Parse or double.Parse.
                    List<ModelData> _subModelDatas = new List<ModelData>()
                {
                     new ModelData()
                        {
                            ParameterName="ProName",
                            DateToStore=item.ProName.ToString(),
                            SimpleType=Entity.RevitEnum.SimpleType.String
                        },
                    new ModelData()
                        {
                            ParameterName="SLevelId",
                            DateToStore=item.SLevelId.ToString(),
                            SimpleType=Entity.RevitEnum.SimpleType.String
                        },
                        new ModelData()
                        {
                            ParameterName="SLevelName",
                            DateToStore=item.SLevelName.ToString(),
                            SimpleType=Entity.RevitEnum.SimpleType.String
                        },
                        new ModelData()
                        {
                            ParameterName="SElevation",
                            DateToStore=item.SElevation.ToString(),
                            SimpleType=Entity.RevitEnum.SimpleType.String
                        },
                         new ModelData()
                        {
                            ParameterName="ELevelId",
                            DateToStore=item.ELevelId.ToString(),
                            SimpleType=Entity.RevitEnum.SimpleType.String
                        },
                        new ModelData()
                        {
                            ParameterName="ELevelName",
                            DateToStore=item.ELevelName.ToString(),
                            SimpleType=Entity.RevitEnum.SimpleType.String
                        },
                        new ModelData()
                        {
                            ParameterName="EElevation",
                            DateToStore=item.EElevation.ToString(),
                            SimpleType=Entity.RevitEnum.SimpleType.String
                        },
                         new ModelData()
                        {
                            ParameterName="LevelIds",
                            DateToStore=datalevelIds.ToString(),
                            SimpleType=Entity.RevitEnum.SimpleType.String
                        },

                        new ModelData()
                        {
                            ParameterName="SectionName",
                            DateToStore=item.SectionName.ToString(),
                            SimpleType=Entity.RevitEnum.SimpleType.String
                        },
                         new ModelData()
                        {
                            ParameterName="SumMeter",
                            DateToStore=item.SumMeter.ToString(),
                            SimpleType=Entity.RevitEnum.SimpleType.String
                        },
                         new ModelData()
                        {
                            ParameterName="LayerNumber",
                            DateToStore=item.LayerNumber.ToString(),
                            SimpleType=Entity.RevitEnum.SimpleType.String
                        },
                         new ModelData()
                        {
                            ParameterName="Pressure",
                            DateToStore=item.Pressure.ToString(),
                            SimpleType=Entity.RevitEnum.SimpleType.String
                        },
                          new ModelData()
                        {
                            ParameterName="TotalHight",
                            DateToStore=item.TotalHight.ToString(),
                            SimpleType=Entity.RevitEnum.SimpleType.String
                        },
                           new ModelData()
                        {
                            ParameterName="RegionHight",
                            DateToStore=item.RegionHight.ToString(),
                            SimpleType=Entity.RevitEnum.SimpleType.String
                        },
                };
                    // Keyed by SectionName. The reader ignores the key and reads SectionName from
                    // its own field.
                    ModelData modelData = new ModelData()
                    {
                        ParameterName = item.SectionName,
                        SubModelDatas = _subModelDatas,
                        SimpleType = Entity.RevitEnum.SimpleType.Entity
                    };

                    modelDatas.Add(modelData);
                }
                //2.设置模型数据
                JtExtensibleStorage.SetStoreDataEnitys(Doc, projectInfo, modelDatas, storeDataSetting);
            }
            catch (Exception ex)
            {
                // Reports the failure and returns normally; anything stored before the exception
                // stays as SetStoreDataEnitys left it.
                JtException.ShowExceptionMessage(ex);
            }
        }

        #endregion

        #region 冷热房屋信息
        /// <summary>
        /// 冷热房屋信息
        /// </summary>
        /// <param name="Doc"></param>
        /// <param name="warmHotRoomInfos"></param>
        public static void RevitDateSet(Document Doc, List<DFWarmHotRoomInfo> warmHotRoomInfos)
        {
            // Same try/catch pattern as the pipe-partition writer: failures are reported through
            // JtException.ShowExceptionMessage and not rethrown.
            try
            {
                ProjectInfo projectInfo = Doc.ProjectInformation;
                StoreDataSetting storeDataSetting = new StoreDataSetting()
                {
                    SetDocumentation = "Set up the information storage of pipe well riser partition",
                    EntityName = "DFWarmHotRoomInfo",//类别名称
                    SetReadAccessLevel = Autodesk.Revit.DB.ExtensibleStorage.AccessLevel.Public,
                    SetWriteAccessLevel = Autodesk.Revit.DB.ExtensibleStorage.AccessLevel.Vendor
                };
                List<ModelData> modelDatas = new List<ModelData>();
                // The counter starts at 1 for the first room and is appended to the node key, so
                // rooms with equal names still get distinct keys.
                var ins = 0;
                foreach (DFWarmHotRoomInfo item in warmHotRoomInfos)
                {
                    ins++;
                    List<ModelData> _subModelDatas = new List<ModelData>()
                {
                    new ModelData()
                        {
                            // The three ids are written with ToString and parsed back with
                            // int.Parse. The names are plain strings, and a null one is stored as
                            // a null value.
                            ParameterName="HotRoomId",
                            DateToStore=item.hotRoomId.ToString(),
                            SimpleType=Entity.RevitEnum.SimpleType.String
                        },
                        new ModelData()
                        {
                            ParameterName="HotRoomName",
                            DateToStore=item.hotRoomName,
                            SimpleType=Entity.RevitEnum.SimpleType.String
                        },
                        new ModelData()
                        {
                            ParameterName="WaterRoomId",
                            DateToStore=item.waterRoomId.ToString(),
                            SimpleType=Entity.RevitEnum.SimpleType.String
                        },
                        new ModelData()
                        {
                            ParameterName="WaterRoomName",
                            DateToStore=item.waterRoomName,
                            SimpleType=Entity.RevitEnum.SimpleType.String
                        },
                        new ModelData()
                        {
                            ParameterName="EnterWallId",
                            DateToStore=item.enterWallId.ToString(),
                            SimpleType=Entity.RevitEnum.SimpleType.String
                        },
                        new ModelData()
                        {
                            ParameterName="EnterWallName",
                            DateToStore=item.enterWallName,
                            SimpleType=Entity.RevitEnum.SimpleType.String
                        },
                        new ModelData()
                        {
                            ParameterName="ThermalDevice",
                            DateToStore=item.thermalDevice,
                            SimpleType=Entity.RevitEnum.SimpleType.String
                        }
                };
                    // Example: the second item whose hotRoomName is "Boiler Room" gets the key
                    // "BoilerRoom2". Only spaces are removed. A null hotRoomName throws here, the
                    // catch reports it, and nothing is written.
                    ModelData modelData = new ModelData()
                    {
                        ParameterName = item.hotRoomName.Replace(" ", "") + ins,
                        SubModelDatas = _subModelDatas,
                        SimpleType = Entity.RevitEnum.SimpleType.Entity
                    };

                    modelDatas.Add(modelData);
                }
                //2.设置模型数据
                JtExtensibleStorage.SetStoreDataEnitys(Doc, projectInfo, modelDatas, storeDataSetting);
            }
            catch (Exception ex)
            {
                JtException.ShowExceptionMessage(ex);
            }
        }
        #endregion

        #region 生活日用水信息
        /// <summary>
        /// 生活日用水信息
        /// </summary>
        /// <param name="Doc"></param>
        /// <param name="waterRoomPartitionInfos"></param>
        public static void RevitDateSet(Document Doc, List<DFWaterRoomPartitionInfo> waterRoomPartitionInfos)
        {
            // Water-room partitions are stored under "DFWaterRoomPartitionInfo". Each record
            // carries a nested "Ids" node of system level ids, built in a first pass, beside nine
            // string fields.
            try
            {
                ProjectInfo projectInfo = Doc.ProjectInformation;
                StoreDataSetting storeDataSetting = new StoreDataSetting()
                {
                    SetDocumentation = "Set up the information storage of pipe well riser partition",
                    EntityName = "DFWaterRoomPartitionInfo",//类别名称
                    SetReadAccessLevel = Autodesk.Revit.DB.ExtensibleStorage.AccessLevel.Public,
                    SetWriteAccessLevel = Autodesk.Revit.DB.ExtensibleStorage.AccessLevel.Vendor
                };
                // First pass: each item's systemLevels becomes an "Ids" node with one child per
                // level id, named "Id" plus the id, so 7 becomes "Id7" with value "7". The node is
                // kept on the item's _levelIds field, which writes to the caller's objects, and a
                // repeated level id gives two children with the same name.
                foreach (DFWaterRoomPartitionInfo item in waterRoomPartitionInfos)
                {
                    List<ModelData> subWaterRoomPartitionInfos = new List<ModelData>();
                    foreach (int item2 in item.systemLevels)
                    {
                        var s = new ModelData()
                        {
                            ParameterName = "Id" + item2,
                            DateToStore = item2.ToString(),
                            SimpleType = Entity.RevitEnum.SimpleType.String
                        };
                        subWaterRoomPartitionInfos.Add(s);
                    }
                    var _levelIds = new ModelData()
                    {
                        ParameterName = "Ids",
                        SubModelDatas = subWaterRoomPartitionInfos,
                        SimpleType = Entity.RevitEnum.SimpleType.Entity
                    };
                    item._levelIds = _levelIds;
                }
           

                List<ModelData> modelDatas = new List<ModelData>();
                var ins = 0;
                // Second pass: builds each record. The "Ids" node from the first pass sits fourth
                // among the ten children, and the reader finds it by name, not by position.
                foreach (DFWaterRoomPartitionInfo item in waterRoomPartitionInfos)
                {
                    ins++;
                    // SystemHeight and the two elevations are written with ToString and read back
                    // with double.Parse; the two ids are read back with int.Parse.
                    List<ModelData> _subModelDatas = new List<ModelData>()
                {
                    new ModelData()
                        {
                            ParameterName="WaterRoomId",
                            DateToStore=item.waterRoomId.ToString(),
                            SimpleType=Entity.RevitEnum.SimpleType.String
                        },
                        new ModelData()
                        {
                            ParameterName="WaterRoomName",
                            DateToStore=item.waterRoomName,
                            SimpleType=Entity.RevitEnum.SimpleType.String
                        },
                        new ModelData()
                        {
                            ParameterName="SystemLevel",
                            DateToStore=item.systemLevel,
                            SimpleType=Entity.RevitEnum.SimpleType.String
                        },
                        item._levelIds,
                        new ModelData()
                        {
                            ParameterName="SystemHeight",
                            DateToStore=item.systemHeight.ToString(),
                            SimpleType=Entity.RevitEnum.SimpleType.String
                        },
                        new ModelData()
                        {
                            ParameterName="SupplyMode",
                            DateToStore=item.supplyMode,
                            SimpleType=Entity.RevitEnum.SimpleType.String
                        },
                        new ModelData()
                        {
                            ParameterName="SupplyInletWallId",
                            DateToStore=item.supplyInletWallId.ToString(),
                            SimpleType=Entity.RevitEnum.SimpleType.String
                        },
                        new ModelData()
                        {
                            ParameterName="SupplyInletWallName",
                            DateToStore=item.supplyInletWallName,
                            SimpleType=Entity.RevitEnum.SimpleType.String
                        },
                        new ModelData()
                        {
                            ParameterName="startElevation",
                            DateToStore=item.startElevation.ToString(),
                            SimpleType=Entity.RevitEnum.SimpleType.String
                        },
                        new ModelData()
                        {
                            ParameterName="endElevation",
                            DateToStore=item.endElevation.ToString(),
                            SimpleType=Entity.RevitEnum.SimpleType.String
                        }
                };
                    // Keyed by waterRoomName with spaces removed plus a counter starting at 1; a
                    // null waterRoomName throws and is reported by the catch.
                    ModelData modelData = new ModelData()
                    {
                        ParameterName = item.waterRoomName.Replace(" ", "") + ins,
                        SubModelDatas = _subModelDatas,
                        SimpleType = Entity.RevitEnum.SimpleType.Entity
                    };

                    modelDatas.Add(modelData);
                }
                //2.设置模型数据
                JtExtensibleStorage.SetStoreDataEnitys(Doc, projectInfo, modelDatas, storeDataSetting);
            }
            catch (Exception ex)
            {
                JtException.ShowExceptionMessage(ex);
            }
        }
        #endregion

        #region 用水户型信息
        /// <summary>
        /// 用水户型信息
        /// </summary>
        /// <param name="Doc"></param>
        /// <param name="waterHouseTypeInfos"></param>
        public static void RevitDateSet(Document Doc, List<DFWaterHouseTypeInfo> waterHouseTypeInfos)
        {
            // House-type water records are stored under "DFWaterHouseTypeInfo", one node per item
            // with seven fields. WaterRoomId is the only one converted with ToString and parsed
            // back with int.Parse.
            try
            {
                ProjectInfo projectInfo = Doc.ProjectInformation;
                StoreDataSetting storeDataSetting = new StoreDataSetting()
                {
                    SetDocumentation = "Set up the information storage of pipe well riser partition",
                    EntityName = "DFWaterHouseTypeInfo",//类别名称
                    SetReadAccessLevel = Autodesk.Revit.DB.ExtensibleStorage.AccessLevel.Public,
                    SetWriteAccessLevel = Autodesk.Revit.DB.ExtensibleStorage.AccessLevel.Vendor
                };
                List<ModelData> modelDatas = new List<ModelData>();
                var ins = 0;
                foreach (DFWaterHouseTypeInfo item in waterHouseTypeInfos)
                {
                    ins++;
                    List<ModelData> _subModelDatas = new List<ModelData>()
                {
                    new ModelData()
                        {
                            ParameterName="Entrance",
                            DateToStore=item.entrance,
                            SimpleType=Entity.RevitEnum.SimpleType.String
                        },
                        new ModelData()
                        {
                            ParameterName="HouseType",
                            DateToStore=item.houseType,
                            SimpleType=Entity.RevitEnum.SimpleType.String
                        },
                        new ModelData()
                        {
                            ParameterName="WaterRoomId",
                            DateToStore=item.waterRoomId.ToString(),
                            SimpleType=Entity.RevitEnum.SimpleType.String
                        },
                        new ModelData()
                        {
                            ParameterName="WaterRoomName",
                            DateToStore=item.waterRoomName,
                            SimpleType=Entity.RevitEnum.SimpleType.String
                        },
                        new ModelData()
                        {
                            ParameterName="WaterSeparator",
                            DateToStore=item.waterSeparator,
                            SimpleType=Entity.RevitEnum.SimpleType.String
                        },
                         new ModelData()
                        {
                            ParameterName="IndoorValve",
                            DateToStore=item.indoorValve,
                            SimpleType=Entity.RevitEnum.SimpleType.String
                        },
                          new ModelData()
                        {
                            ParameterName="InstallRoomName",
                            DateToStore=item.installRoomName,
                            SimpleType=Entity.RevitEnum.SimpleType.String
                        },
                };
                    // Keyed by entrance with spaces removed plus a counter starting at 1, so "Gate
                    // A" as the first item gives "GateA1". A null entrance throws and is reported
                    // by the catch.
                    ModelData modelData = new ModelData()
                    {
                        ParameterName = item.entrance.Replace(" ", "") + ins,
                        SubModelDatas = _subModelDatas,
                        SimpleType = Entity.RevitEnum.SimpleType.Entity
                    };

                    modelDatas.Add(modelData);
                }
                //2.设置模型数据
                JtExtensibleStorage.SetStoreDataEnitys(Doc, projectInfo, modelDatas, storeDataSetting);
            }
            catch (Exception ex)
            {
                JtException.ShowExceptionMessage(ex);
            }
        }

        #endregion

        #region 路由生成信息
        /// <summary>
        /// 路由生成信息
        /// </summary>
        /// <param name="Doc"></param>
        /// <param name="routeGenerationInfos"></param>
        public static void RevitDateSet(Document Doc, List<RouteGenerationInfo> routeGenerationInfos)
        {
            // Stores routing results under "RouteGenerationInfos". A single counter, ins, runs
            // through the whole call: it is incremented once per record and once per curve, and
            // its value is appended to every record, result and curve node name. These numbers are
            // what OrderByName later sorts on to restore curve order, so they rise in write order
            // and never repeat within the entity.
            try
            {
                ProjectInfo projectInfo = Doc.ProjectInformation;
                StoreDataSetting storeDataSetting = new StoreDataSetting()
                {
                    SetDocumentation = "Set up the information storage of pipe well riser partition",
                    EntityName = "RouteGenerationInfos",//类别名称
                    SetReadAccessLevel = Autodesk.Revit.DB.ExtensibleStorage.AccessLevel.Public,
                    SetWriteAccessLevel = Autodesk.Revit.DB.ExtensibleStorage.AccessLevel.Vendor
                };
                List<ModelData> modelDatas = new List<ModelData>();
                var ins = 0;
                foreach (RouteGenerationInfo item in routeGenerationInfos)
                {
                    // Example, one record with two curves, one route curve and one public curve:
                    // ins becomes 1 here, the curves get CurveData2 and CurveData3, the route
                    // curve RouteCurve4, the result node hero4, the public curve CurveData5, and
                    // the record itself hero5. The next record starts at ins 6.
                    ins++;

                    #region 创建用水标记用水点id记录
                    // One child per room, named "WaterRoomId" plus the room id and holding that
                    // id. The reader ignores these names, collects the values in the order they
                    // come back, and resolves each one with Doc.GetElement.
                    List<ModelData> _subWaterRoomModelDatas = new List<ModelData>();
                    foreach (Room room in item.allWaterRoom)
                    {
                        ModelData cs = new ModelData()
                        {
                            ParameterName = "WaterRoomId" + room.Id?.ToString(),
                            DateToStore = room.Id.ToString(),
                            SimpleType = Entity.RevitEnum.SimpleType.String
                        };
                        _subWaterRoomModelDatas.Add(cs);
                    }
                    ModelData waterRoomIds = new ModelData()
                    {
                        ParameterName = "WaterRoomIds",
                        SubModelDatas = _subWaterRoomModelDatas,
                        SimpleType = Entity.RevitEnum.SimpleType.Entity
                    };
                    #endregion

                    #region 创建分路径集合对象信息
                    // One node per routing result, each with its own point, major label and two
                    // curve lists.
                    List<ModelData> _subResultSpitModelDatas = new List<ModelData>();
                    foreach (RouteGenerationResultInfo resultInfo in item.routeGenerationResultInfos)
                    {
                        #region 创建分路径的路由点对象信息
                        List<ModelData> _curvesDatas = new List<ModelData>();

                        // Only the two end points of each curve are kept, written as "X,Y,Z" from
                        // the coordinate doubles' ToString. CreateCurve rebuilds every curve as a
                        // bound Line between them, so an arc or spline comes back as a straight
                        // segment.
                        foreach (Curve curvesData in resultInfo.curves)
                        {
                            ins++;
                            var _curveStarts = new ModelData()
                            {
                                ParameterName = "Start",
                                DateToStore = curvesData.GetEndPoint(0).X.ToString()+","+curvesData.GetEndPoint(0).Y.ToString() + "," + curvesData.GetEndPoint(0).Z.ToString(),
                                SimpleType = Entity.RevitEnum.SimpleType.String
                            };
                            var _curvesEnds = new ModelData()
                            {
                                ParameterName = "End",
                                DateToStore = curvesData.GetEndPoint(1).X.ToString() + "," + curvesData.GetEndPoint(1).Y.ToString() + "," + curvesData.GetEndPoint(1).Z.ToString(),
                                SimpleType = Entity.RevitEnum.SimpleType.String
                            };
                            List<ModelData> _subCurveStartEnd = new List<ModelData>()
                            {
                                _curveStarts,
                                _curvesEnds,
                            };
                            // The digits after "CurveData" are the counter value, and the reader
                            // sorts on them; the prefix itself has no effect on ordering.
                            ModelData _CurveData = new ModelData()
                            {
                                ParameterName = "CurveData" + ins,
                                SubModelDatas = _subCurveStartEnd,
                                SimpleType = Entity.RevitEnum.SimpleType.Entity
                            };
                            _curvesDatas.Add(_CurveData);
                        }
                        // CurvesDatas holds the curve nodes of this result; the reader sends its
                        // children through OrderByName before rebuilding them.
                        ModelData curvesDatasMD = new ModelData()
                        {
                            ParameterName = "CurvesDatas",
                            SubModelDatas = _curvesDatas,
                            SimpleType = Entity.RevitEnum.SimpleType.Entity
                        };
                        #endregion

                        #region 创建分路径的的万能弯头点的对象信息
                        List<ModelData> _routeCurvesDatas = new List<ModelData>();

                        // Route curves use the same Start/End layout with the "RouteCurve" prefix,
                        // and they draw from the same counter, so their numbers continue after
                        // this result's curves.
                        foreach (Curve curvesData in resultInfo.routeCurves)
                        {
                            ins++;
                            var _curveStarts = new ModelData()
                            {
                                ParameterName = "Start",
                                DateToStore = curvesData.GetEndPoint(0).X.ToString() + "," + curvesData.GetEndPoint(0).Y.ToString() + "," + curvesData.GetEndPoint(0).Z.ToString(),
                                SimpleType = Entity.RevitEnum.SimpleType.String
                            };
                            var _curvesEnds = new ModelData()
                            {
                                ParameterName = "End",
                                DateToStore = curvesData.GetEndPoint(1).X.ToString() + "," + curvesData.GetEndPoint(1).Y.ToString() + "," + curvesData.GetEndPoint(1).Z.ToString(),
                                SimpleType = Entity.RevitEnum.SimpleType.String
                            };
                            List<ModelData> _subCurveStartEnd = new List<ModelData>()
                            {
                                _curveStarts,
                                _curvesEnds,
                            };
                            ModelData _CurveData = new ModelData()
                            {
                                ParameterName = "RouteCurve" + ins,
                                SubModelDatas = _subCurveStartEnd,
                                SimpleType = Entity.RevitEnum.SimpleType.Entity
                            };
                            _routeCurvesDatas.Add(_CurveData);
                        }
                        ModelData _routeCurvesDatasMD = new ModelData()
                        {
                            ParameterName = "RouteCurves",
                            SubModelDatas = _routeCurvesDatas,
                            SimpleType = Entity.RevitEnum.SimpleType.Entity
                        };
                        #endregion

                        // The result's point is written as comma-joined coordinates and read back
                        // with JtXYZ.StringToXYZ, not with the CovertXYZ extension used for
                        // XYZ.ToString output elsewhere in this class.
                        var _PointData = new ModelData()
                        {
                            ParameterName = "PointData",
                            DateToStore = resultInfo.point.X.ToString() + "," + resultInfo.point.Y.ToString() + "," + resultInfo.point.Z.ToString(),
                            SimpleType = Entity.RevitEnum.SimpleType.String
                        };
                        var _Major = new ModelData()
                        {
                            ParameterName = "Major",
                            DateToStore = resultInfo.major,
                            SimpleType = Entity.RevitEnum.SimpleType.String
                        };
                        // The result node holds PointData, Major, CurvesDatas and RouteCurves. The
                        // reader matches them by name, so their order here does not matter.
                        List<ModelData> _subResultInfos = new List<ModelData>
                        {
                            _PointData,
                            _Major,
                            curvesDatasMD,
                            _routeCurvesDatasMD
                        };
                        // Result nodes take the counter value after their last curve. On read they
                        // are not passed through OrderByName, so result order follows the order in
                        // which GetStoreDataEnitys returns them.
                        ModelData resultInfoMD = new ModelData()
                        {
                            ParameterName = "hero" + ins,
                            SubModelDatas = _subResultInfos,
                            SimpleType = Entity.RevitEnum.SimpleType.Entity
                        };
                        _subResultSpitModelDatas.Add(resultInfoMD);
                    }
                    ModelData ResultSpilts = new ModelData()
                    {
                        ParameterName = "ResultSpilts",
                        SubModelDatas = _subResultSpitModelDatas,
                        SimpleType = Entity.RevitEnum.SimpleType.Entity
                    };
                    #endregion

                    #region 创建路径的公共主路的线段
                    List<ModelData> _subPublicRoomCurves = new List<ModelData>();
                    // Public main-road segments use the same Start/End layout and "CurveData"
                    // prefix as the result curves; since they live under their own
                    // PublicRoomCurves node, the shared prefix causes no clash.
                    foreach (Curve curve in item.publicRoomCurves)
                    {
                        ins++;
                        var _curveStartMD = new ModelData()
                        {
                            ParameterName = "Start",
                            DateToStore = curve.GetEndPoint(0).X.ToString() + "," + curve.GetEndPoint(0).Y.ToString() + "," + curve.GetEndPoint(0).Z.ToString(),
                            SimpleType = Entity.RevitEnum.SimpleType.String
                        };
                        var _curveEndMD = new ModelData()
                        {
                            ParameterName = "End",
                            DateToStore = curve.GetEndPoint(1).X.ToString() + "," + curve.GetEndPoint(1).Y.ToString() + "," + curve.GetEndPoint(1).Z.ToString(),
                            SimpleType = Entity.RevitEnum.SimpleType.String
                        };

                        List<ModelData> _subPublicRoomCurve12 = new List<ModelData>()
                        {
                            _curveStartMD,
                            _curveEndMD
                        };
                        ModelData publicRoomCurveMD = new ModelData()
                        {
                            ParameterName = "CurveData" + ins,
                            SubModelDatas = _subPublicRoomCurve12,
                            SimpleType = Entity.RevitEnum.SimpleType.Entity
                        };
                        _subPublicRoomCurves.Add(publicRoomCurveMD);
                    }
                    ModelData PublicRoomCurves = new ModelData()
                    {
                        ParameterName = "PublicRoomCurves",
                        SubModelDatas = _subPublicRoomCurves,
                        SimpleType = Entity.RevitEnum.SimpleType.Entity
                    };
                    #endregion

                    #region 创建生活供水和热水供水分线段
                    // Both waterLine and hotLine must be non-null: GetEndPoint on a null line
                    // throws, the catch reports it, and nothing is stored.
                    ModelData modelData1 = null;
                    ModelData _waterStartMD = new ModelData()
                    {
                        ParameterName = "Start",
                        DateToStore = item.waterLine.GetEndPoint(0).X.ToString() + "," + item.waterLine.GetEndPoint(0).Y.ToString() + "," + item.waterLine.GetEndPoint(0).Z.ToString(),
                        SimpleType = Entity.RevitEnum.SimpleType.String
                    };
                    ModelData _waterEndMD = new ModelData()
                    {
                        ParameterName = "End",
                        DateToStore = item.waterLine.GetEndPoint(1).X.ToString() + "," + item.waterLine.GetEndPoint(1).Y.ToString() + "," + item.waterLine.GetEndPoint(1).Z.ToString(),
                        SimpleType = Entity.RevitEnum.SimpleType.String
                    };
                    List<ModelData> _subWaterCurve = new List<ModelData>()
                    {
                        _waterStartMD,
                        _waterEndMD
                    };
                    // WaterCurve is a single Start/End node, so the reader passes it straight to
                    // CreateCurve without ordering.
                    modelData1 = new ModelData()
                    {
                        ParameterName = "WaterCurve",
                        SubModelDatas = _subWaterCurve,
                        SimpleType = Entity.RevitEnum.SimpleType.Entity
                    };
                    ModelData modelData2 = null;
                    ModelData _hotStartMD = new ModelData()
                    {
                        ParameterName = "Start",
                        DateToStore = item.hotLine.GetEndPoint(0).X.ToString() + "," + item.hotLine.GetEndPoint(0).Y.ToString() + "," + item.hotLine.GetEndPoint(0).Z.ToString(),
                        SimpleType = Entity.RevitEnum.SimpleType.String
                    };
                    ModelData _hotEndMD = new ModelData()
                    {
                        ParameterName = "End",
                        DateToStore = item.hotLine.GetEndPoint(1).X.ToString() + "," + item.hotLine.GetEndPoint(1).Y.ToString() + "," + item.hotLine.GetEndPoint(1).Z.ToString(),
                        SimpleType = Entity.RevitEnum.SimpleType.String
                    };
                    List<ModelData> _subHotCurve = new List<ModelData>()
                    {
                        _hotStartMD,
                        _hotEndMD
                    };
                    modelData2 = new ModelData()
                    {
                        ParameterName = "HotCurve",
                        SubModelDatas = _subHotCurve,
                        SimpleType = Entity.RevitEnum.SimpleType.Entity
                    };

                    #endregion

                    // Record children: WaterRoomId and HotRoomId as single fields, then the
                    // WaterRoomIds, ResultSpilts, PublicRoomCurves, WaterCurve and HotCurve nodes.
                    // waterRoom and hotRoom must be non-null here as well, since their Id is read
                    // directly.
                    List<ModelData> _subWaterRoomModelDatass = new List<ModelData>()
                {
                    new ModelData()
                        {
                            ParameterName="WaterRoomId",
                            DateToStore=item.waterRoom.Id.ToString(),
                            SimpleType=Entity.RevitEnum.SimpleType.String
                        },new ModelData()
                        {
                            ParameterName="HotRoomId",
                            DateToStore=item.hotRoom.Id.ToString(),
                            SimpleType=Entity.RevitEnum.SimpleType.String
                        },
                    waterRoomIds,
                    ResultSpilts,
                    PublicRoomCurves,
                    modelData1,
                    modelData2
                };
                    // The record name takes the counter after all of its curves, so for the
                    // example above the first record is hero5.
                    ModelData modelData = new ModelData()
                    {
                        ParameterName = "hero" + ins,
                        SubModelDatas = _subWaterRoomModelDatass,
                        SimpleType = Entity.RevitEnum.SimpleType.Entity
                    };

                    modelDatas.Add(modelData);
                }
                //2.设置模型数据
                JtExtensibleStorage.SetStoreDataEnitys(Doc, projectInfo, modelDatas, storeDataSetting);
            }
            catch (Exception exception)
            {
                // Any failure in the nested building is reported and swallowed like in the other
                // try/catch writers.
                JtException.ShowExceptionMessage(exception);
            }
        }
        #endregion

        #region RevitDateGet: 获取标高信息

        /// <summary>
        /// Appends one DFLevelMsg per stored node to the caller's list without clearing it first,
        /// so calling this twice on the same list duplicates the levels. Fields missing from a node
        /// keep their DFLevelMsg defaults, and unknown field names are ignored.
        /// </summary>
        public static void RevitDateGet(Document Doc, List<DFLevelMsg> levelMsgsRe)
        {
            //1.获取项目信息
            ProjectInfo projectInfo = Doc.ProjectInformation;
            string EntityName = "LevelMsg";
            // Looks up the entity written under "LevelMsg" on project information; each returned
            // node is one level.
            List<ModelData> levelDatas = JtExtensibleStorage.GetStoreDataEnitys(projectInfo, EntityName);
            if (levelDatas.Count > 0)
            {
                foreach (ModelData item in levelDatas)
                {
                    DFLevelMsg dFLevelMsg = new DFLevelMsg();
                    foreach (ModelData item_2 in item.SubModelDatas)
                    {
                        if (item_2.ParameterName.Equals("level"))
                        {
                            // double.Parse throws FormatException on text that is not a number in
                            // the current culture, and this method does not catch it, so one bad
                            // value aborts the whole read after the levels already appended.
                            dFLevelMsg.Level = double.Parse(item_2.DateToStore);
                        }
                        else if (item_2.ParameterName.Equals("levelName"))
                        {
                            dFLevelMsg.LevelName = item_2.DateToStore;
                        }
                        else if (item_2.ParameterName.Equals("levelHeard"))
                        {
                            dFLevelMsg.LevelHeard = item_2.DateToStore;
                        }
                        else if (item_2.ParameterName.Equals("levelHeight"))
                        {
                            dFLevelMsg.LevelHeight = double.Parse(item_2.DateToStore);
                        }
                        else if (item_2.ParameterName.Equals("storyHeight"))
                        {
                            dFLevelMsg.StoryHeight = double.Parse(item_2.DateToStore);
                        }
                        else if (item_2.ParameterName.Equals("uri"))
                        {
                            dFLevelMsg.URL = item_2.DateToStore;
                        }
                        else if (item_2.ParameterName.Equals("markerLevel"))
                        {
                            dFLevelMsg.MarkerLevel = item_2.DateToStore;
                        }
                    }
                    levelMsgsRe.Add(dFLevelMsg);
                }
            }
        }

        #endregion

        #region 工程信息

        /// <summary>
        /// 获取工程信息
        /// </summary>
        /// <param name="Doc"></param>
        /// <param name="dFProjectInfo"></param>
        public static void RevitDateGet(Document Doc, DFProjectInfo dFProjectInfo)
        {
            // Fills the caller's object in place. Only keys present in storage overwrite
            // properties, and the crossed BasePoint/Measuring keys map back onto the same
            // properties the writer took them from.
            ProjectInfo projectInfo = Doc.ProjectInformation;
            string EntityName = "DFProjectInfo";
            List<ModelData> modelDatas = JtExtensibleStorage.GetStoreDataEnitys(projectInfo, EntityName);
            if (modelDatas.Count > 0)
            {
                foreach (ModelData item in modelDatas)
                {
                    if (item.ParameterName.Equals("Project_name"))
                    {
                        dFProjectInfo.Project_name = item.DateToStore;
                    }
                    else if (item.ParameterName.Equals("Address"))
                    {
                        dFProjectInfo.Address = item.DateToStore;
                    }
                    else if (item.ParameterName.Equals("Project_number"))
                    {
                        dFProjectInfo.Project_number = item.DateToStore;
                    }
                    else if (item.ParameterName.Equals("Principal"))
                    {
                        dFProjectInfo.Principal = item.DateToStore;
                    }
                    else if (item.ParameterName.Equals("Client_name"))
                    {
                        dFProjectInfo.Client_name = item.DateToStore;
                    }
                    else if (item.ParameterName.Equals("BasePoint_NORTHSOUTH_PARAM"))
                    {
                        // Key BasePoint_NORTHSOUTH_PARAM goes back into
                        // Measuring_NORTHSOUTH_PARAM, mirroring the writer.
                        dFProjectInfo.Measuring_NORTHSOUTH_PARAM = item.DateToStore;
                    }
                    else if (item.ParameterName.Equals("BasePoint_EASTWEST"))
                    {
                        dFProjectInfo.Measuring_EASTWEST = item.DateToStore;
                    }
                    else if (item.ParameterName.Equals("BasePoint_ELEVATION"))
                    {
                        dFProjectInfo.Measuring_ELEVATION = item.DateToStore;
                    }
                    else if (item.ParameterName.Equals("Measuring_NORTHSOUTH_PARAM"))
                    {
                        // Key Measuring_NORTHSOUTH_PARAM goes back into Base_NORTHSOUTH_PARAM,
                        // mirroring the writer.
                        dFProjectInfo.Base_NORTHSOUTH_PARAM = item.DateToStore;
                    }
                    else if (item.ParameterName.Equals("Measuring_EASTWEST"))
                    {
                        dFProjectInfo.Base_EASTWEST = item.DateToStore;
                    }
                    else if (item.ParameterName.Equals("Measuring_ELEVATION"))
                    {
                        dFProjectInfo.Base_ELEVATION = item.DateToStore;
                    }
                    else if (item.ParameterName.Equals("Angle"))
                    {
                        dFProjectInfo.Angle = item.DateToStore;
                    }
                }

            }
        }

        #endregion

        #region RevitDateGet: 获取全局经济指标信息

        /// <summary>
        /// 获取全局经济指标信息
        /// </summary>
        /// <param name="Doc"></param>
        /// <param name="dFEconomicIndexInfo"></param>
        public static void RevitDateGet(Document Doc, DFEconomicIndexInfo dFEconomicIndexInfo)
        {
            // Fills the four economic strings in place; properties whose keys are absent keep
            // their current values.
            ProjectInfo projectInfo = Doc.ProjectInformation;
            string EntityName = "DFEconomicIndexInfo";
            List<ModelData> modelDatas = JtExtensibleStorage.GetStoreDataEnitys(projectInfo, EntityName);
            if (modelDatas.Count > 0)
            {
                foreach (ModelData item in modelDatas)
                {
                    if (item.ParameterName.Equals("ConstructionArea"))
                    {
                        dFEconomicIndexInfo.ConstructionArea = item.DateToStore;
                    }
                    else if (item.ParameterName.Equals("VolumeRate"))
                    {
                        dFEconomicIndexInfo.VolumeRate = item.DateToStore;
                    }
                    else if (item.ParameterName.Equals("BuildingDensity"))
                    {
                        dFEconomicIndexInfo.BuildingDensity = item.DateToStore;
                    }
                    else if (item.ParameterName.Equals("GreenAreaRatio"))
                    {
                        dFEconomicIndexInfo.GreenAreaRatio = item.DateToStore;
                    }
                }

            }
        }

        #endregion

        #region 图纸楼层信息

        /// <summary>
        /// Appends one DFDwgMsg per stored node to the caller's list without clearing it; all three
        /// fields are plain strings, so no parsing can fail here.
        /// </summary>
        public static void RevitDateGet(Document Doc, List<DFDwgMsg> dFDwgMsgs)
        {
            ProjectInfo projectInfo = Doc.ProjectInformation;
            string EntityName = "DwgMsg";
            List<ModelData> modelDatas = JtExtensibleStorage.GetStoreDataEnitys(projectInfo, EntityName);
            if (modelDatas.Count > 0)
            {
                foreach (ModelData item in modelDatas)
                {
                    DFDwgMsg dFDwgMsg = new DFDwgMsg();
                    foreach (ModelData item_2 in item.SubModelDatas)
                    {
                        if (item_2.ParameterName.Equals("ViewID"))
                        {
                            dFDwgMsg.ViewId = item_2.DateToStore;
                        }
                        else if (item_2.ParameterName.Equals("ViewName"))
                        {
                            dFDwgMsg.ViewName = item_2.DateToStore;
                        }
                        else if (item_2.ParameterName.Equals("uri"))
                        {
                            dFDwgMsg.URL = item_2.DateToStore;
                        }
                    }
                    dFDwgMsgs.Add(dFDwgMsg);
                }
            }
        }

        #endregion

        #region 场地高程坐标点信息
        /// <summary>
        /// Collects points from every node whose name contains "坐标", in the order in which the
        /// chunks and their points come back, ignoring the individual point names. Points is
        /// replaced by the collected list only when the entity has data.
        /// </summary>
        public static void RevitDateGet(Document Doc, DFPlatInfo dFPlatInfo)
        {
            ProjectInfo projectInfo = Doc.ProjectInformation;
            string EntityName = "DFPlatInfo";
            List<ModelData> modelDatas = JtExtensibleStorage.GetStoreDataEnitys(projectInfo, EntityName);

            if (modelDatas.Count > 0)
            {
                List<XYZ> xyzs = new List<XYZ>();
                foreach (ModelData item in modelDatas)
                {
                    if (item.ParameterName.Equals("Plat"))
                    {
                        // The id is stored as text and parsed with int.Parse into the int
                        // constructor of ElementId.
                        dFPlatInfo.PlatId = new ElementId(int.Parse(item.DateToStore));
                    }
                    else if (item.ParameterName.Contains("坐标"))
                    {
                        foreach (ModelData item2 in item.SubModelDatas)
                        {
                            xyzs.Add(item2.DateToStore.CovertXYZ());
                        }
                    }
                }
                // The collected list replaces Points outright, so points already on the object are
                // discarded when stored data exists.
                dFPlatInfo.Points = xyzs;

            }
        }

        #endregion

        #region 楼座信息
        /// <summary>
        /// Finds every building entity by scanning Schema.ListSchemas for names containing "楼座" and
        /// keeping those with an entity on project information. It then rebuilds one
        /// DFBuildingBlockInfo per match and appends it to the caller's list.
        /// </summary>
        public static void RevitDateGet(Document Doc, List<DFBuildingBlockInfo> dFBuildingBlockInfos)
        {
            ProjectInfo projectInfo = Doc.ProjectInformation;
            string EntityName = "楼座";
            //根据类别名获取EntityName
            List<string> EntityNames = new List<string>();
            foreach (Schema item in Schema.ListSchemas())
            {
                //是否包含
                if (item.SchemaName.Contains(EntityName))
                {
                    // The code treats a non-null Schema on the returned entity as proof that
                    // project information carries data of this schema; other schemas whose names
                    // merely contain "楼座" are skipped.
                    Autodesk.Revit.DB.ExtensibleStorage.Entity entity = projectInfo.GetEntity(item);
                    //如果找到了一样的名称，合法
                    if (entity.Schema != null)
                    {
                        EntityNames.Add(item.SchemaName);
                    }
                }
            }
            // Each matched schema name is passed to GetStoreDataEnitys as the entity name, which
            // works because the writer's entity name is the schema name the scan compares against.
            foreach (string item_1 in EntityNames)
            {
                DFBuildingBlockInfo dFBuildingBlockInfo = new DFBuildingBlockInfo();

                List<ModelData> modelDatas = JtExtensibleStorage.GetStoreDataEnitys(projectInfo, item_1);
                if (modelDatas.Count > 0)
                {
                    // Doors are gathered per building and assigned once all of the building's
                    // nodes have been read.
                    List<DFLoadDoorInfo> dFLoadDoorInfos = new List<DFLoadDoorInfo>();
                    foreach (ModelData item in modelDatas)
                    {
                        if (item.ParameterName.Equals("BuildingName"))
                        {
                            dFBuildingBlockInfo.BuildingName = item.DateToStore;
                        }
                        else if (item.ParameterName.Equals("BuildingHeight"))
                        {
                            // Height, elevation and the two areas use double.Parse, and the two
                            // floor counts use int.Parse; a parse failure is not caught.
                            dFBuildingBlockInfo.BuildingHeight = double.Parse(item.DateToStore);
                        }
                        else if (item.ParameterName.Equals("BuildingElevation"))
                        {
                            dFBuildingBlockInfo.BuildingElevation = double.Parse(item.DateToStore);
                        }
                        else if (item.ParameterName.Equals("BuildingCenterPoint"))
                        {
                            dFBuildingBlockInfo.BuildingCenterPoint = item.DateToStore.CovertXYZ();
                        }
                        else if (item.ParameterName.Equals("NatureOfUse"))
                        {
                            dFBuildingBlockInfo.NatureOfUse = item.DateToStore;
                        }
                        else if (item.ParameterName.Equals("NumberOfOnTheGround"))
                        {
                            dFBuildingBlockInfo.NumberOfOnTheGround = int.Parse(item.DateToStore);
                        }
                        else if (item.ParameterName.Equals("NumberOfUnderground"))
                        {
                            dFBuildingBlockInfo.NumberOfUnderground = int.Parse(item.DateToStore);
                        }
                        else if (item.ParameterName.Equals("AreaOfOnTheGround"))
                        {
                            dFBuildingBlockInfo.AreaOfOnTheGround = double.Parse(item.DateToStore);
                        }
                        else if (item.ParameterName.Equals("AreaOfUnderground"))
                        {
                            dFBuildingBlockInfo.AreaOfUnderground = double.Parse(item.DateToStore);
                        }
                        else if (item.ParameterName.Contains("DoorInfo"))
                        {
                            // Door fields are matched with Contains, not Equals. The checks run in
                            // order and none of the seven names contains an earlier one, so each
                            // field lands on its own property.
                            DFLoadDoorInfo dFLoadDoorInfo = new DFLoadDoorInfo();
                            foreach (ModelData item2 in item.SubModelDatas)
                            {
                                if (item2.ParameterName.Contains("InsId"))
                                {
                                    dFLoadDoorInfo.InsId = item2.DateToStore;
                                }
                                else if (item2.ParameterName.Contains("ToRoom"))
                                {
                                    dFLoadDoorInfo.ToRoom = item2.DateToStore;
                                }
                                else if (item2.ParameterName.Contains("FromRoom"))
                                {
                                    dFLoadDoorInfo.FromRoom = item2.DateToStore;
                                }
                                else if (item2.ParameterName.Contains("Point"))
                                {
                                    dFLoadDoorInfo.Point = item2.DateToStore.CovertXYZ();
                                }
                                else if (item2.ParameterName.Contains("FacingOrientation"))
                                {
                                    dFLoadDoorInfo.FacingOrientation = item2.DateToStore.CovertXYZ();
                                }
                                else if (item2.ParameterName.Contains("HandOrientation"))
                                {
                                    dFLoadDoorInfo.HandOrientation = item2.DateToStore.CovertXYZ();
                                }
                                else if (item2.ParameterName.Contains("Angle"))
                                {
                                    dFLoadDoorInfo.Angle = item2.DateToStore;
                                }
                            }
                            dFLoadDoorInfos.Add(dFLoadDoorInfo);
                        }
                    }
                    // EntranceDoors is replaced even when no "DoorInfo" node exists, leaving an
                    // empty list in that case.
                    dFBuildingBlockInfo.EntranceDoors = dFLoadDoorInfos;
                }
                // The info object is added even when its entity returned no data, so every matched
                // schema name contributes one entry, possibly holding only default values.
                dFBuildingBlockInfos.Add(dFBuildingBlockInfo);
            }
        }

        #endregion

        #region 道路信息
        /// <summary>
        /// Reads the "DFRoadInfo" entity from the element given by elementId. When data exists, all
        /// four point lists are replaced, with empty lists for keys that were not stored, while
        /// scalar properties change only when their key is present.
        /// </summary>
        public static void RevitDateGet(Document Doc, ElementId elementId, DFRoadInfo dFRoadInfo)
        {
            Element element = Doc.GetElement(elementId);
            string EntityName = "DFRoadInfo";
            List<ModelData> modelDatas = JtExtensibleStorage.GetStoreDataEnitys(element, EntityName);

            if (modelDatas.Count > 0)
            {
                List<XYZ> xyzsDoubleMidPoints = new List<XYZ>();
                List<XYZ> xyzsCurveTessellates = new List<XYZ>();
                List<XYZ> xyzsCurveTessellate_1 = new List<XYZ>();
                List<XYZ> xyzsCurveTessellate_2 = new List<XYZ>();
                foreach (ModelData item in modelDatas)
                {
                    // Separate if statements rather than else-if, so each node is tested against
                    // every key; since the names are distinct, at most one branch matches.
                    if (item.ParameterName.Equals("CurveType"))
                    {
                        dFRoadInfo.CurveType = item.DateToStore;
                    }
                    if (item.ParameterName.Equals("ArcRadius"))
                    {
                        dFRoadInfo.ArcRadius = double.Parse(item.DateToStore);
                    }
                    if (item.ParameterName.Equals("ArcMidPoint"))
                    {
                        dFRoadInfo.ArcMidPoint = item.DateToStore.CovertXYZ();
                    }
                    if (item.ParameterName.Equals("ArcCenter"))
                    {
                        dFRoadInfo.ArcCenter = item.DateToStore.CovertXYZ();
                    }
                    // Equals here keeps "CurveTessellate_1" and "CurveTessellate_2" out of the
                    // plain tessellation list.
                    if (item.ParameterName.Equals("CurveTessellate"))
                    {
                        foreach (ModelData item2 in item.SubModelDatas)
                        {
                            xyzsCurveTessellates.Add(item2.DateToStore.CovertXYZ());
                        }
                    }
                    if (item.ParameterName.Contains("DoubleMidPoint"))
                    {
                        foreach (ModelData item2 in item.SubModelDatas)
                        {
                            xyzsDoubleMidPoints.Add(item2.DateToStore.CovertXYZ());
                        }
                    }
                    if (item.ParameterName.Contains("CurveTessellate_1"))
                    {
                        foreach (ModelData item2 in item.SubModelDatas)
                        {
                            xyzsCurveTessellate_1.Add(item2.DateToStore.CovertXYZ());
                        }
                    }
                    if (item.ParameterName.Contains("CurveTessellate_2"))
                    {
                        foreach (ModelData item2 in item.SubModelDatas)
                        {
                            xyzsCurveTessellate_2.Add(item2.DateToStore.CovertXYZ());
                        }
                    }
                }
                // Every list is assigned whether or not its node was present, so a list stored as
                // null comes back as an empty list.
                dFRoadInfo.CurveTessellate = xyzsCurveTessellates;
                dFRoadInfo.DoubleMidPoint = xyzsDoubleMidPoints;
                dFRoadInfo.CurveTessellate_1 = xyzsCurveTessellate_1;
                dFRoadInfo.CurveTessellate_2 = xyzsCurveTessellate_2;

            }
        }

        #endregion

        #region 单指标信息

        /// <summary>
        /// Fills the six single-index fields in place. The counts are parsed with int.Parse and the
        /// areas with double.Parse, and a parse failure is not caught.
        /// </summary>
        public static void RevitDateGet(Document Doc, DFSingleIndexInfo dFSingleIndexInfo)
        {
            ProjectInfo projectInfo = Doc.ProjectInformation;
            string EntityName = "DFSingleIndexInfo";
            List<ModelData> modelDatas = JtExtensibleStorage.GetStoreDataEnitys(projectInfo, EntityName);
            if (modelDatas.Count > 0)
            {
                foreach (ModelData item in modelDatas)
                {
                    if (item.ParameterName.Equals("Name"))
                    {
                        dFSingleIndexInfo.Name = item.DateToStore;
                    }
                    else if (item.ParameterName.Equals("NatureOfUse"))
                    {
                        dFSingleIndexInfo.NatureOfUse = item.DateToStore;
                    }
                    else if (item.ParameterName.Equals("NumberOfUnderground"))
                    {
                        dFSingleIndexInfo.NumberOfUnderground = int.Parse(item.DateToStore);
                    }
                    else if (item.ParameterName.Equals("NumberOfOnTheGround"))
                    {
                        dFSingleIndexInfo.NumberOfOnTheGround = int.Parse(item.DateToStore);
                    }
                    else if (item.ParameterName.Equals("AreaOfUnderground"))
                    {
                        dFSingleIndexInfo.AreaOfUnderground = double.Parse(item.DateToStore);
                    }
                    else if (item.ParameterName.Equals("AreaOfOnTheGround"))
                    {
                        dFSingleIndexInfo.AreaOfOnTheGround = double.Parse(item.DateToStore);
                    }
                }

            }
        }

        #endregion

        #region 车库信息

        /// <summary>
        /// Only ParkingSpaceNumber is read; int.Parse throws on text that is not a whole number.
        /// </summary>
        public static void RevitDateGet(Document Doc, DFGarageInfo dFGarageInfo)
        {
            ProjectInfo projectInfo = Doc.ProjectInformation;
            string EntityName = "DFGarageInfo";
            List<ModelData> modelDatas = JtExtensibleStorage.GetStoreDataEnitys(projectInfo, EntityName);
            if (modelDatas.Count > 0)
            {
                foreach (ModelData item in modelDatas)
                {
                    if (item.ParameterName.Equals("ParkingSpaceNumber"))
                    {
                        dFGarageInfo.ParkingSpaceNumber = int.Parse(item.DateToStore);
                    }
                }

            }
        }

        #endregion

        /// <summary>
        /// Walks the three levels the writer produced: chunk nodes, wall nodes, then the id fields.
        /// One DFUnloadInfo is appended per wall node whatever its fields. Unknown names fall into
        /// the default case, a missing id keeps the DFUnloadInfo default, and neither chunk nor
        /// wall node names are checked.
        /// </summary>
        public static void RevitDateGet(Document Doc, List<DFUnloadInfo> unloadInfos, string entityName)
        {
            ProjectInfo projectInfo = Doc.ProjectInformation;

            // There is no Count check before the loop: an empty result simply adds nothing.
            List<ModelData> modelDatas = JtExtensibleStorage.GetStoreDataEnitys(projectInfo, entityName);
            foreach (ModelData item in modelDatas)
            {
                foreach (ModelData item1 in item.SubModelDatas)
                {
                    DFUnloadInfo unloadInfo = new DFUnloadInfo();
                    foreach (ModelData item2 in item1.SubModelDatas)
                    {
                        switch (item2.ParameterName)
                        {
                            case "newTypeId":
                                // Each id is parsed with int.Parse, so a non-numeric value throws
                                // and stops the read.
                                unloadInfo.NewTypeId = int.Parse(item2.DateToStore);
                                break;
                            case "oldTypeId":
                                unloadInfo.OldTypeId = int.Parse(item2.DateToStore);
                                break;
                            case "wallId":
                                unloadInfo.WallId = int.Parse(item2.DateToStore);
                                break;
                            default:
                                break;
                        }
                    }
                    unloadInfos.Add(unloadInfo);
                }
            }
        }
        #region 获取角度值信息
        /// <summary>
        /// 获取夹角值信息
        /// </summary>
        /// <param name="Doc"></param>
        /// <param name="elementId"></param>
        /// <param name="angleValueInfo"></param>
        public static void RevitDateGet(Document Doc, ElementId elementId, DFAngleValueInfoEntity angleValueInfo)
        {
            // Reads the three id strings from the element's "DFAngleValueInfo" entity; absent
            // optional ids leave the object's existing values in place.
            Element element = Doc.GetElement(elementId);
            string EntityName = "DFAngleValueInfo";
            List<ModelData> modelDatas = JtExtensibleStorage.GetStoreDataEnitys(element, EntityName);
            if (modelDatas.Count > 0)
            {
                foreach (ModelData item in modelDatas)
                {
                    if (item.ParameterName.Equals("ElementId"))
                    {
                        angleValueInfo.ElementId = item.DateToStore;
                    }
                    if (item.ParameterName.Equals("MemberId"))
                    {
                        angleValueInfo.MemberId = item.DateToStore;
                    }
                    if (item.ParameterName.Equals("MemberConId"))
                    {
                        angleValueInfo.MemberConId = item.DateToStore;
                    }
                }
            }
        }
        #endregion
        #region 管井竖向分区信息

        /// <summary>
        /// Appends one DFTubePartitionInfo per stored section to the caller's list without clearing
        /// it. Numeric fields are parsed by name, and unknown names are ignored.
        /// </summary>
        public static void RevitDateGet(Document Doc, List<DFTubePartitionInfo> levelMsgss)
        {
            //1.获取项目信息
            ProjectInfo projectInfo = Doc.ProjectInformation;
            string EntityName = "DFTubePartitionInfo";
            List<ModelData> levelDatas = JtExtensibleStorage.GetStoreDataEnitys(projectInfo, EntityName);
            if (levelDatas.Count > 0)
            {
                foreach (ModelData item in levelDatas)
                {
                    DFTubePartitionInfo dFTubePartitionInfo = new DFTubePartitionInfo();
                    foreach (ModelData item_2 in item.SubModelDatas)
                    {
                        if (item_2.ParameterName.Equals("ProName"))
                        {
                            dFTubePartitionInfo.ProName = item_2.DateToStore;
                        }
                        else if (item_2.ParameterName.Equals("SLevelId"))
                        {
                            dFTubePartitionInfo.SLevelId = int.Parse(item_2.DateToStore);
                        }
                        else if (item_2.ParameterName.Equals("SLevelName"))
                        {
                            dFTubePartitionInfo.SLevelName = item_2.DateToStore;
                        }
                        else if (item_2.ParameterName.Equals("SElevation"))
                        {
                            dFTubePartitionInfo.SElevation = double.Parse(item_2.DateToStore);
                        }
                        else if (item_2.ParameterName.Equals("ELevelId"))
                        {
                            dFTubePartitionInfo.ELevelId = int.Parse(item_2.DateToStore);
                        }
                        else if (item_2.ParameterName.Equals("ELevelName"))
                        {
                            dFTubePartitionInfo.ELevelName = item_2.DateToStore;
                        }
                        else if (item_2.ParameterName.Equals("EElevation"))
                        {
                            dFTubePartitionInfo.EElevation = double.Parse(item_2.DateToStore);
                        }
                        else if (item_2.ParameterName.Equals("LevelIds"))
                        {
                            // The trailing comma written by the setter leaves an empty piece after
                            // the last id when split on ','; how that piece is treated is up to
                            // WaterString.SpiltIds.
                            dFTubePartitionInfo.LevelIds = WaterString.SpiltIds(item_2.DateToStore, ',');
                        }
                        else if (item_2.ParameterName.Equals("SectionName"))
                        {
                            dFTubePartitionInfo.SectionName = item_2.DateToStore;
                        }
                        else if (item_2.ParameterName.Equals("SumMeter"))
                        {
                            dFTubePartitionInfo.SumMeter = double.Parse(item_2.DateToStore);
                        }
                        else if (item_2.ParameterName.Equals("LayerNumber"))
                        {
                            dFTubePartitionInfo.LayerNumber = int.Parse(item_2.DateToStore);
                        }
                        else if (item_2.ParameterName.Equals("Pressure"))
                        {
                            dFTubePartitionInfo.Pressure = double.Parse(item_2.DateToStore);
                        }
                        else if (item_2.ParameterName.Equals("TotalHight"))
                        {
                            dFTubePartitionInfo.TotalHight = double.Parse(item_2.DateToStore);
                        }
                        else if (item_2.ParameterName.Equals("RegionHight"))
                        {
                            dFTubePartitionInfo.RegionHight = double.Parse(item_2.DateToStore);
                        }
                    }
                    levelMsgss.Add(dFTubePartitionInfo);
                }
            }
        }

        #endregion

        #region 冷热机房信息信息

        /// <summary>
        /// Appends one DFWarmHotRoomInfo per stored node. The three ids are parsed with int.Parse,
        /// and the names and device string are copied as stored.
        /// </summary>
        public static void RevitDateGet(Document Doc, List<DFWarmHotRoomInfo> warmHotRoomInfos)
        {
            ProjectInfo projectInfo = Doc.ProjectInformation;
            string EntityName = "DFWarmHotRoomInfo";
            List<ModelData> modelDatas = JtExtensibleStorage.GetStoreDataEnitys(projectInfo, EntityName);
            if (modelDatas.Count > 0)
            {
                foreach (ModelData item in modelDatas)
                {
                    DFWarmHotRoomInfo warmHotRoomInfo = new DFWarmHotRoomInfo();
                    foreach (ModelData item_2 in item.SubModelDatas)
                    {
                        if (item_2.ParameterName.Equals("HotRoomId"))
                        {
                            warmHotRoomInfo.hotRoomId = int.Parse(item_2.DateToStore);
                        }
                        else if (item_2.ParameterName.Equals("HotRoomName"))
                        {
                            warmHotRoomInfo.hotRoomName = item_2.DateToStore;
                        }
                        else if (item_2.ParameterName.Equals("WaterRoomId"))
                        {
                            warmHotRoomInfo.waterRoomId = int.Parse(item_2.DateToStore);
                        }
                        else if (item_2.ParameterName.Equals("WaterRoomName"))
                        {
                            warmHotRoomInfo.waterRoomName = item_2.DateToStore;
                        }
                        else if (item_2.ParameterName.Equals("EnterWallId"))
                        {
                            warmHotRoomInfo.enterWallId = int.Parse(item_2.DateToStore);
                        }
                        else if (item_2.ParameterName.Equals("EnterWallName"))
                        {
                            warmHotRoomInfo.enterWallName = item_2.DateToStore;
                        }
                        else if (item_2.ParameterName.Equals("ThermalDevice"))
                        {
                            warmHotRoomInfo.thermalDevice = item_2.DateToStore;
                        }
                    }
                    warmHotRoomInfos.Add(warmHotRoomInfo);
                }
            }
        }

        #endregion

        #region 生活日用水信息

        /// <summary>
        /// Appends one DFWaterRoomPartitionInfo per stored node, rebuilding systemLevels from the
        /// nested "Ids" node and the other fields by exact name.
        /// </summary>
        public static void RevitDateGet(Document Doc, List<DFWaterRoomPartitionInfo> waterRoomPartitionInfos)
        {
            ProjectInfo projectInfo = Doc.ProjectInformation;
            string EntityName = "DFWaterRoomPartitionInfo";
            List<ModelData> modelDatas = JtExtensibleStorage.GetStoreDataEnitys(projectInfo, EntityName);
            if (modelDatas.Count > 0)
            {
                foreach (ModelData item in modelDatas)
                {
                    DFWaterRoomPartitionInfo dFWaterRoomPartitionInfo = new DFWaterRoomPartitionInfo();
                    foreach (ModelData item_2 in item.SubModelDatas)
                    {
                        if (item_2.ParameterName.Equals("Ids"))
                        {
                            List<int> ids = new List<int>();
                            // Ids children are read in the order they come back, and their "Id…"
                            // names are not used, so any ordering comes from storage; each value
                            // goes through int.Parse.
                            foreach (ModelData item_3 in item_2.SubModelDatas)
                            {
                                ids.Add(int.Parse(item_3.DateToStore));
                            }
                            dFWaterRoomPartitionInfo.systemLevels = ids;
                        }
                        else if (item_2.ParameterName.Equals("WaterRoomId"))
                        {
                            dFWaterRoomPartitionInfo.waterRoomId = int.Parse(item_2.DateToStore);
                        }
                        else if (item_2.ParameterName.Equals("WaterRoomName"))
                        {
                            dFWaterRoomPartitionInfo.waterRoomName = item_2.DateToStore;
                        }
                        else if (item_2.ParameterName.Equals("SystemLevel"))
                        {
                            dFWaterRoomPartitionInfo.systemLevel = item_2.DateToStore;
                        }
                        else if (item_2.ParameterName.Equals("SystemHeight"))
                        {
                            dFWaterRoomPartitionInfo.systemHeight = double.Parse(item_2.DateToStore);
                        }
                        else if (item_2.ParameterName.Equals("SupplyMode"))
                        {
                            dFWaterRoomPartitionInfo.supplyMode = item_2.DateToStore;
                        }
                        else if (item_2.ParameterName.Equals("SupplyInletWallId"))
                        {
                            dFWaterRoomPartitionInfo.supplyInletWallId = int.Parse(item_2.DateToStore);
                        }
                        else if (item_2.ParameterName.Equals("SupplyInletWallName"))
                        {
                            dFWaterRoomPartitionInfo.supplyInletWallName = item_2.DateToStore;
                        }
                        else if (item_2.ParameterName.Equals("startElevation"))
                        {
                            dFWaterRoomPartitionInfo.startElevation = double.Parse(item_2.DateToStore);
                        }
                        else if (item_2.ParameterName.Equals("endElevation"))
                        {
                            dFWaterRoomPartitionInfo.endElevation = double.Parse(item_2.DateToStore);
                        }
                    }
                    waterRoomPartitionInfos.Add(dFWaterRoomPartitionInfo);
                }
            }
        }

        #endregion

        #region 用水户型信息
        /// <summary>
        /// Appends one DFWaterHouseTypeInfo per stored node to the list passed in. Only waterRoomId
        /// is parsed; every other field is copied as a string.
        /// </summary>
        public static void RevitDateGet(Document Doc, List<DFWaterHouseTypeInfo> warmHotRoomInfos)
        {
            ProjectInfo projectInfo = Doc.ProjectInformation;
            string EntityName = "DFWaterHouseTypeInfo";
            List<ModelData> modelDatas = JtExtensibleStorage.GetStoreDataEnitys(projectInfo, EntityName);
            if (modelDatas.Count > 0)
            {
                foreach (ModelData item in modelDatas)
                {
                    DFWaterHouseTypeInfo dFWaterHouseTypeInfo = new DFWaterHouseTypeInfo();
                    foreach (ModelData item_2 in item.SubModelDatas)
                    {
                        if (item_2.ParameterName.Equals("Entrance"))
                        {
                            dFWaterHouseTypeInfo.entrance = item_2.DateToStore;
                        }
                        else if (item_2.ParameterName.Equals("HouseType"))
                        {
                            dFWaterHouseTypeInfo.houseType = item_2.DateToStore;
                        }
                        else if (item_2.ParameterName.Equals("WaterRoomId"))
                        {
                            dFWaterHouseTypeInfo.waterRoomId = int.Parse(item_2.DateToStore);
                        }
                        else if (item_2.ParameterName.Equals("WaterRoomName"))
                        {
                            dFWaterHouseTypeInfo.waterRoomName = item_2.DateToStore;
                        }
                        else if (item_2.ParameterName.Equals("WaterSeparator"))
                        {
                            dFWaterHouseTypeInfo.waterSeparator = item_2.DateToStore;
                        }
                        else if (item_2.ParameterName.Equals("IndoorValve"))
                        {
                            dFWaterHouseTypeInfo.indoorValve = item_2.DateToStore;
                        }
                        else if (item_2.ParameterName.Equals("InstallRoomName"))
                        {
                            dFWaterHouseTypeInfo.installRoomName = item_2.DateToStore;
                        }
                        
                    }
                    warmHotRoomInfos.Add(dFWaterHouseTypeInfo);
                }
            }
        }
        #endregion

        #region 路由路径信息

        /// <summary>
        /// Rebuilds RouteGenerationInfo records from "RouteGenerationInfos". Rooms are resolved
        /// with Doc.GetElement on the stored integer id and cast with as Room, so a deleted element
        /// or one that is not a Room gives null rather than an exception.
        /// </summary>
        public static void RevitDateGet(Document Doc, List<RouteGenerationInfo> routeGenerationInfos)
        {
            ProjectInfo projectInfo = Doc.ProjectInformation;
            string EntityName = "RouteGenerationInfos";
            List<ModelData> modelDatas = JtExtensibleStorage.GetStoreDataEnitys(projectInfo, EntityName);
            if (modelDatas.Count > 0)
            {
                foreach (ModelData item in modelDatas)
                {
                    RouteGenerationInfo routeGenerationInfo = new RouteGenerationInfo();
                    foreach (ModelData item2 in item.SubModelDatas)
                    {
                        if (item2.ParameterName.Equals("WaterRoomId"))
                        {
                            routeGenerationInfo.waterRoom = Doc.GetElement(new ElementId(int.Parse(item2.DateToStore))) as Room;
                        }
                        else if (item2.ParameterName.Equals("HotRoomId"))
                        {
                            routeGenerationInfo.hotRoom = Doc.GetElement(new ElementId(int.Parse(item2.DateToStore))) as Room;
                        }
                        else if (item2.ParameterName.Equals("WaterRoomIds"))
                        {
                            // Rooms are added in the order the id nodes come back, including null
                            // entries for ids that no longer resolve to a Room.
                            List<Room> rooms = new List<Room>();
                            foreach (ModelData item1 in item2.SubModelDatas)
                            {
                                rooms.Add(Doc.GetElement(new ElementId(int.Parse(item1.DateToStore))) as Room);
                            }
                            routeGenerationInfo.allWaterRoom = rooms;
                        }
                        else if (item2.ParameterName.Equals("ResultSpilts"))
                        {
                            // Result nodes are taken in returned order; only the curves inside
                            // each result are sorted.
                            var resultSpilts = new List<RouteGenerationResultInfo>();
                            foreach (ModelData item1 in item2.SubModelDatas)
                            {
                                RouteGenerationResultInfo resultInfo = new RouteGenerationResultInfo();
                                foreach (ModelData item3 in item1.SubModelDatas)
                                {
                                    if (item3.ParameterName.Equals("CurvesDatas"))
                                    {
                                        // Curve nodes are put back in write order by the digits in
                                        // their names, since the writer's counter rose with each
                                        // curve.
                                        var md = OrderByName(item3.SubModelDatas);
                                        List<Curve> curves = new List<Curve>();
                                        foreach (ModelData md1 in md)
                                        {
                                            var curve = CreateCurve(md1);
                                            curves.Add(curve);
                                        }
                                        resultInfo.curves = curves;
                                    }
                                    else if (item3.ParameterName.Equals("RouteCurves"))
                                    {
                                        var md = OrderByName(item3.SubModelDatas);
                                        List<Curve> curves = new List<Curve>();
                                        foreach (ModelData md1 in md)
                                        {
                                            var curve = CreateCurve(md1);
                                            curves.Add(curve);
                                        }
                                        resultInfo.routeCurves = curves;
                                    }
                                    else if (item3.ParameterName.Equals("PointData"))
                                    {
                                        // Parsed with JtXYZ.StringToXYZ, matching the comma-joined
                                        // format the writer used for this point.
                                        resultInfo.point = JtXYZ.StringToXYZ(item3.DateToStore);
                                    }
                                    else if (item3.ParameterName.Equals("Major"))
                                    {
                                        resultInfo.major = item3.DateToStore;
                                    }
                                }
                                resultSpilts.Add(resultInfo);
                            }
                            routeGenerationInfo.routeGenerationResultInfos = resultSpilts;
                        }
                        else if (item2.ParameterName.Equals("PublicRoomCurves"))
                        {
                            // Public curves are sorted the same way as the result curves before
                            // being rebuilt as lines.
                            var md = OrderByName(item2.SubModelDatas);
                            List<Curve> curves = new List<Curve>();
                            foreach (ModelData md1 in md)
                            {
                                var curve = CreateCurve(md1);
                                curves.Add(curve);
                            }
                            routeGenerationInfo.publicRoomCurves = curves;
                        }
                        else if (item2.ParameterName.Equals("WaterCurve"))
                        {
                            // WaterCurve and HotCurve are single Start/End nodes, so they go
                            // straight to CreateCurve without ordering.
                            var curve = CreateCurve(item2);
                            routeGenerationInfo.waterLine = curve;
                        }
                        else if (item2.ParameterName.Equals("HotCurve"))
                        {
                            var curve = CreateCurve(item2);
                            routeGenerationInfo.hotLine = curve;
                        }
                    }
                    routeGenerationInfos.Add(routeGenerationInfo);
                }
            }
        }

        #endregion


        #region 清除信息

        /// <summary>
        /// Opens its own transaction, so it must be called while no other transaction is open on
        /// the document. It deletes, from project information only, the entity of every schema
        /// whose name equals paraName exactly; with the default it removes the route data, and
        /// entities stored on road or other elements are untouched.
        /// </summary>
        public static void RevitDateDelete(Document Doc, string paraName = "RouteGenerationInfos")
        {
            ProjectInfo projectInfo = Doc.ProjectInformation;
            using (Transaction transaction = new Transaction(Doc, "Delete ProjectInfo"))
            {
                transaction.Start();
                //失败了就回滚
                JtTransaction.HandleError(transaction);
                //查找所有的数据信息
                List<Schema> walSchemas = new List<Schema>();
                // Exact match, unlike the building reader's Contains: passing "楼座" alone deletes
                // nothing unless a schema has exactly that name.
                foreach (var item in Schema.ListSchemas())
                {
                    if (item.SchemaName.Equals(paraName))
                    {
                        walSchemas.Add(item);
                    }
                }
                if (walSchemas.Count > 0)
                {
                    foreach (Schema item in walSchemas)
                    {
                        // DeleteEntity works only on project information, so data attached
                        // elsewhere under the same schema remains.
                        var bl1 = projectInfo.DeleteEntity(item);
                    }
                }
                // Commits even when no schema matched, which leaves the document unchanged.
                transaction.Commit();
            }
            
        }

        #endregion

        private static void RevitDateRepair(Document Doc, string EntityName, List<DFLevelMsg> levelMsgsRe)
        {

        }

        /// <summary>
        /// Sorts nodes by the number formed from all the digits in their names: every non-digit run
        /// is stripped, so "CurveData12" gives 12 and "RouteCurve3" gives 3. A name without digits
        /// makes int.Parse throw on the empty string, two names with the same number make
        /// Dictionary.Add throw, and a digit string beyond the int range overflows int.Parse.
        /// </summary>
        public static List<ModelData> OrderByName(List<ModelData> modelDatas)
        {
            Dictionary<int, ModelData> lssd = new Dictionary<int, ModelData>();
            foreach (ModelData item in modelDatas)
            {
               var asd = item.ParameterName;
                // Digits from anywhere in the name are concatenated, so "A1B2" would give 12; the
                // writer's names carry digits only at the end.
                var sdf = System.Text.RegularExpressions.Regex.Replace(asd, "[^0-9]+", "");
                var hjk = int.Parse(sdf);
                lssd.Add(hjk, item);
            }
            // Returns the values in ascending key order: for ["CurveData7", "CurveData3"] the
            // result is the CurveData3 node followed by the CurveData7 node.
            var tyu = lssd.OrderBy(x => x.Key).ToDictionary(x => x.Key, y => y.Value).Values.ToList();
            return tyu;
        }

        /// <summary>
        /// Builds a bound Line from a node's children. The child named "Start" gives the start
        /// point and any other child is taken as the end point, so with more than two children the
        /// last non-Start child wins. If either point is never set, null reaches Line.CreateBound,
        /// and Revit also rejects end points closer together than its short-curve tolerance.
        /// </summary>
        public static Curve CreateCurve(ModelData md1)
        {
            XYZ start = null;
            XYZ end = null;
            foreach (ModelData item in md1.SubModelDatas)
            {
                if (item.ParameterName.Equals("Start"))
                {
                    start = JtXYZ.StringToXYZ(item.DateToStore);
                }
                else
                {
                    end = JtXYZ.StringToXYZ(item.DateToStore);
                }
            }
            // Only straight segments are produced, so any curve that was not a line when stored
            // comes back as the chord between its end points.
            Curve curve = Line.CreateBound(start, end);
            return curve;
        }
    }
}
