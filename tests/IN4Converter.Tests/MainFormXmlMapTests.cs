using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using Geometries;
using Geometries.Visualization;
using GIS;
using IN4Processing;
using Xunit;

namespace IN4Converter.Tests
{
    /// <summary>
    /// The main window's XML editor (tree, value rows, add/delete/replace, go to element, XSD
    /// choice) and its map (IN4/XML maps, legend, zoom, geometry check), driven through the
    /// window's own handlers on the sample files.
    /// </summary>
    public class MainFormXmlMapTests
    {
        [Fact]
        public void XmlTree_SelectingANodeShowsARowPerValue_AndAnEditIsCheckedAndMarksTheFileEdited()
        {
            MainFormDriver.Run(driver =>
            {
                driver.OpenFiles(DataFile("Xml", "valid_exchange.xml"));
                driver.Get<TabControl>("tabControl").SelectedIndex = 1;
                TreeView tree = driver.Get<TreeView>("treeViewXml");

                // FileID: a date row and a text row, with the element's path and annotation.
                Select(tree, Find(tree, "FileID"));
                Assert.EndsWith("/ServiceInfo/FileID", driver.Get<Label>("lblElementPath").Text);
                Assert.StartsWith("Ідентифікатор файла", driver.Get<Label>("lblElementAnnotation").Text);
                DateEdit date = Rows(driver).OfType<DateEdit>().Single();
                Assert.Equal(new DateTime(2016, 3, 1), date.EditValue);
                Assert.Contains(Rows(driver).OfType<TextBox>(), t => t.Text == "{6F9619FF-8B86-D011-B42D-00C04FC964FF}");

                // Purpose: a drop-down list filled from its dictionary, showing the file's value.
                Select(tree, Find(tree, "Purpose"));
                ComboBox purpose = Rows(driver).OfType<ComboBox>().Single();
                Assert.True(purpose.Items.Count > 10);
                Assert.Equal("02.01", ((XmlElementValue)purpose.SelectedItem).Value);

                // An edit of a point's X with a comma: the value is written, the element is
                // checked again against the schema and its error shown, and the file is marked
                // edited; the tree shows the new value once another node is chosen.
                TreeNode x = Nodes(Find(tree, "Point").Nodes).First(n => ((XElement)n.Tag).Name == "X");
                Select(tree, x);
                TextBox box = Rows(driver).OfType<TextBox>().Single();
                Assert.Equal("5455000.00", box.Text);
                Assert.Equal("", driver.Get<MemoEdit>("lblElementErrors").Text);
                box.Text = "5455000,00";
                driver.Click("ElementValue_Leave", box);
                Assert.Equal("5455000,00", ((XElement)x.Tag).Value);
                Assert.StartsWith("Помилка: ", driver.Get<MemoEdit>("lblElementErrors").Text);
                Assert.Equal("XML*", driver.Get<TreeView>("treeViewFiles").Nodes[0].Nodes[0].Text);
                Select(tree, x.Parent);
                Assert.Contains("{5455000,00}", x.Text);

                // A duration row given a number too long for its field keeps its value.
                DurationControl duration = new DurationControl { DurationInXml = "P2Y5D" };
                duration.DurationInXml = "P99999999999Y";
                duration.DurationInXml = "P1YT99999999999H";
                Assert.Equal("P2Y5D", duration.DurationInXml);
            });
        }

        [Fact]
        public void XmlTree_AddsDeletesAndReplacesElementsAsTheSchemaAllows()
        {
            MainFormDriver.Run(driver =>
            {
                driver.OpenFiles(DataFile("Xml", "valid_exchange.xml"));
                driver.Get<TabControl>("tabControl").SelectedIndex = 1;
                TreeView tree = driver.Get<TreeView>("treeViewXml");

                // Add: the executor's address is offered the elements it lacks; District goes
                // where the schema puts it, after Region.
                TreeNode address = Find(tree, "Address");
                XElement addressElement = (XElement)address.Tag;
                Select(tree, address);
                Assert.True(driver.Get<Button>("btnAddElement").Enabled);
                List<string> offered = new List<string>();
                driver.Answer = dialog => ChooseInSelectElementForm(dialog, "District", offered);
                driver.Click("btnAddElement_Click");
                Assert.Equal(new[] { "District", "Block", "BuildingUnit" }, offered);
                Assert.Equal(new[] { "Country", "ZIP", "Region", "District", "Settlement", "Street", "Building" },
                    addressElement.Elements().Select(e => e.Name.LocalName));
                Assert.Equal(addressElement.Element("District"), address.Nodes[3].Tag);
                Assert.Equal("XML*", driver.Get<TreeView>("treeViewFiles").Nodes[0].Nodes[0].Text);

                // Delete, once confirmed: the optional District goes from the tree and the XML.
                // A required element (a point's UIDP) cannot be deleted.
                Select(tree, Nodes(Find(tree, "Point").Nodes).First(n => ((XElement)n.Tag).Name == "UIDP"));
                Assert.False(driver.Get<Button>("btnDeleteElement").Enabled);
                Select(tree, address.Nodes[3]);
                Assert.True(driver.Get<Button>("btnDeleteElement").Enabled);
                string question = null;
                driver.Answer = dialog => { question = MainFormDriver.MessageText(dialog); return false; };
                driver.Reply = DialogResult.Yes;
                driver.Click("btnDeleteElement_Click");
                Assert.StartsWith("Ви впевнені, що хочете видалити елемент 'District'", question);
                Assert.Null(addressElement.Element("District"));
                Assert.DoesNotContain(address.Nodes.Cast<TreeNode>(), n => n.Text.StartsWith("District"));

                // Replace: EDRPOU stands in a choice with TaxNumber, so it can be swapped for it.
                TreeNode edrpou = Find(tree, "EDRPOU");
                XElement executor = ((XElement)edrpou.Tag).Parent;
                Select(tree, edrpou);
                Assert.True(driver.Get<Button>("btnReplaceElement").Enabled);
                driver.Reply = DialogResult.OK;
                offered.Clear();
                driver.Answer = dialog => ChooseInSelectElementForm(dialog, "TaxNumber", offered);
                driver.Click("btnReplaceElement_Click");
                Assert.Equal(new[] { "TaxNumber" }, offered);
                Assert.Null(executor.Element("EDRPOU"));
                Assert.NotNull(executor.Element("TaxNumber"));
                Assert.Equal("TaxNumber", ((XElement)tree.SelectedNode.Tag).Name.LocalName);
                Assert.Same(executor.Annotation<TreeNode>(), tree.SelectedNode.Parent);
            });
        }

        [Fact]
        public void XmlTree_APartReplacedWithPercentGetsATextBox_AndTheTypedValueIsSaved()
        {
            string saved = Path.Combine(Path.GetTempPath(), "in4conv_" + Guid.NewGuid().ToString("N") + ".xml");
            MainFormDriver.Run(driver =>
            {
                driver.OpenFiles(DataFile("Xml", "valid_exchange.xml"));
                driver.Get<TabControl>("tabControl").SelectedIndex = 1;
                TreeView tree = driver.Get<TreeView>("treeViewXml");

                Select(tree, Find(tree, "Part"));
                driver.Answer = dialog => ChooseInSelectElementForm(dialog, "Percent", new List<string>());
                driver.Click("btnReplaceElement_Click");
                Assert.Equal("Percent", ((XElement)tree.SelectedNode.Tag).Name.LocalName);
                TextBox box = Rows(driver).OfType<TextBox>().Single();
                box.Text = "50";
                driver.Click("ElementValue_Leave", box);
                driver.Answer = null;
                driver.SaveAs("saveAsToolStripMenuItem_Click", saved);
            });
            Assert.Equal("50", XDocument.Load(saved).Descendants("Percent").Single().Value);
        }

        [Fact]
        public void XmlTree_GoToElementListJumpsToTheNode_AndTheSchemaListOffersTheLoadedSchemas()
        {
            MainFormDriver.Run(driver =>
            {
                driver.OpenFiles(DataFile("Xml", "valid_exchange.xml"));
                driver.Get<TabControl>("tabControl").SelectedIndex = 1;
                TreeView tree = driver.Get<TreeView>("treeViewXml");

                // The go-to list names the points, lines, zone, quarter, parcel and land with their
                // numbers; choosing one selects its node and shows its path.
                ComboBoxEdit goTo = driver.Get<ComboBoxEdit>("cbSelectGoToElement");
                List<string> items = goTo.Properties.Items.Cast<object>().Select(i => i.ToString()).ToList();
                Assert.Equal(18, items.Count);
                Assert.Equal("Point {1}", items[0]);
                Assert.Equal("PL {6}", items[13]);
                Assert.Equal("CadastralQuarterInfo {001} - ParcelInfo {0012}", items[16]);
                Assert.Equal("ParcelInfo {0012} - LandParcelInfo {001}", items[17]);
                goTo.SelectedIndex = 16;
                Application.DoEvents();
                Assert.Same(Find(tree, "ParcelInfo"), tree.SelectedNode);
                Assert.EndsWith("/Parcels/ParcelInfo", driver.Get<Label>("lblElementPath").Text);
                goTo.SelectedIndex = 1;
                Application.DoEvents();
                Assert.Same(Find(tree, "Point").NextNode, tree.SelectedNode);

                // The schema list holds the file's schema; choosing it makes it the one the
                // file is checked with.
                ComboBoxEdit schemas = driver.Get<ComboBoxEdit>("cbListXSDSchemas");
                Assert.Equal(new[] { XmlProcessing.XmlProcessing.CommonXSDItem }, schemas.Properties.Items.Cast<object>());
                Assert.StartsWith("UkrainianCadastralExchangeFile", schemas.Text);
                driver.Click("cbListXSDSchemas_SelectedIndexChanged", schemas);
                Assert.Same(XmlProcessing.XmlProcessing.CommonXSDItem.SchemaSet, driver.Form.Context.XmlProcessingData.SchemaSet);
            });
        }

        [Fact]
        public void Map_ShowsTheIn4AndXmlMaps_WithALegendThatTurnsLayersOff_ZoomsAndShowsCoordinates()
        {
            MainFormDriver.Run(driver =>
            {
                driver.OpenFiles(DataFile("In4", "sample.in4"));
                driver.Get<TabControl>("tabControl").SelectedIndex = 2;
                GISControl gis = driver.Get<GISControl>("gisControl");
                Context context = driver.Form.Context;

                // The IN4 map: a legend entry per layer, drawn from the IN4 objects.
                Assert.True(context.IsIn4Map);
                Assert.Equal(new[] { "Кадастрова зона", "Кадастровий квартал", "Земельна ділянка", "Угіддя земельної ділянки", "Суміжник кадастрової одиниці" },
                    LegendLayers(gis).Select(i => i.Name));
                Assert.All(LegendLayers(gis), i => Assert.IsType<In4DataObject>(Source(i)));

                // The XML map of the converted file draws the same layers from the XML elements.
                driver.Click("convertToolStripButton_Click");
                driver.Click("toolStripGISButtonXmlMap_Click");
                Assert.True(context.IsXmlMap && driver.Get<ToolStripButton>("toolStripGISButtonXmlMap").Checked);
                Assert.Equal(5, LegendLayers(gis).Count);
                Assert.All(LegendLayers(gis), i => Assert.IsType<XElement>(Source(i)));
                driver.Click("toolStripGISButtonIn4Map_Click");
                Assert.IsType<In4DataObject>(Source(LegendLayers(gis)[2]));

                // The user unticks the parcels in the legend: that stays off after a refresh.
                LegendItem parcels = LegendLayers(gis)[2];
                ClickLegendCheckBox(driver, parcels);
                Assert.False(context.LayersOnOff["Земельна ділянка"]);
                driver.Click("toolStripGISButtonRefresh_Click");
                Assert.False(LegendLayers(gis)[2].GetChecked());
                Assert.True(LegendLayers(gis)[1].GetChecked());

                // Zoom in, zoom out and full extent change the view, which the file keeps.
                driver.Click("toolStripGISButtonFullExtent_Click");
                double fullWidth = gis.BoundingBox.Width;
                Assert.True(fullWidth >= 300);
                driver.Click("toolStripGISButtonZoomIn_Click");
                Assert.True(gis.BoundingBox.Width < fullWidth * 0.9);
                Assert.Same(gis.BoundingBox, context.BoundingBoxForZoom);
                double zoomedWidth = gis.BoundingBox.Width;
                driver.Click("toolStripGISButtonZoomOut_Click");
                driver.Click("toolStripGISButtonZoomOut_Click");
                Assert.True(gis.BoundingBox.Width > zoomedWidth * 1.5);
                driver.Click("toolStripGISButtonFullExtent_Click");
                Assert.Equal(fullWidth, gis.BoundingBox.Width, 6);

                // The mouse over the middle of the map: the status bar shows the map coordinates
                // there, inside the zone (X 5556900..5557200, Y 4311900..4312200).
                typeof(Control).GetMethod("OnMouseMove", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(gis,
                    new object[] { new MouseEventArgs(MouseButtons.None, 0, gis.Width / 2, gis.Height / 2, 0) });
                string[] coordinates = driver.Get<ToolStripStatusLabel>("coordinatesInfo").Text.Split(new[] { "X : ", "Y : " }, StringSplitOptions.RemoveEmptyEntries);
                Assert.Equal(2, coordinates.Length);
                double[] xy = coordinates.Select(c => double.Parse(c.Trim(), System.Globalization.CultureInfo.CurrentCulture)).ToArray();
                Assert.InRange(xy.Min(), 4311900, 4312200);
                Assert.InRange(xy.Max(), 5556900, 5557200);
            });
        }

        [Fact]
        public void CheckGeometry_LandPartlyOutsideItsParcel_GivesARedErrorPolygonAndAGridRowThatZoomsToIt()
        {
            MainFormDriver.Run(driver =>
            {
                driver.OpenFiles(DataFile("In4", "land_outside.in4"));
                driver.Get<TabControl>("tabControl").SelectedIndex = 2;
                GISControl gis = driver.Get<GISControl>("gisControl");
                driver.Click("toolStripGISButtonCheckGeometry_Click");

                // One row: the part of land 2 outside parcel 1230045, 10 m by 20 m, drawn in red
                // on the errors layer of the legend.
                IList rows = (IList)driver.Get<GridControl>("gridControlGeometryErrors").DataSource;
                GeometryError error = Assert.IsType<GeometryError>(Assert.Single(rows.Cast<object>()));
                Assert.Equal("Частина угіддя земельної ділянки '2' знаходиться за межами земельної ділянки '1230045'", error.Description);
                GeoLayer errorsLayer = driver.Form.Context.GeometryErrorsLayer;
                Assert.Same(error.GeoObject, Assert.Single(errorsLayer.Objects));
                GeoRectangle box = error.GeoObject.BoundingBox;
                Assert.Equal(200, Math.Abs(box.Width * box.Height), 3);
                Assert.Equal(4312030, (box.Left + box.Right) / 2, 3);
                Assert.Equal(5557055, (box.Top + box.Bottom) / 2, 3);
                GeoLegendItem errorsItem = gis.Legend.Items.OfType<GroupLegendItem>().SelectMany(g => g.Items.Cast<LegendItem>()).OfType<GeoLegendItem>().Single(i => i.Name == "Помилки");
                Assert.Same(errorsLayer, errorsItem.Layer);
                Assert.Equal(System.Drawing.Color.Red, ((GeoLayerAppearance)errorsItem.LayerAppearance).FillColor);

                // Checking again gives the same single row, not a second copy.
                driver.Click("toolStripGISButtonCheckGeometry_Click");
                Assert.Single(((IList)driver.Get<GridControl>("gridControlGeometryErrors").DataSource).Cast<object>());

                // A double click on the row zooms the map to the error polygon.
                driver.Click("toolStripGISButtonFullExtent_Click");
                error = (GeometryError)((IList)driver.Get<GridControl>("gridControlGeometryErrors").DataSource)[0];
                driver.DoubleClickRow("gridControlGeometryErrors", 0);
                Assert.True(gis.BoundingBox.Width < 100);
                Assert.InRange((gis.BoundingBox.Left + gis.BoundingBox.Right) / 2, 4312029, 4312031);
            });
        }

        [Fact]
        public void XmlMap_DrawsEachObjectAtItsOwnRing_SoCheckGeometryFindsTheLandOutsideItsParcel()
        {
            MainFormDriver.Run(driver =>
            {
                driver.OpenFiles(DataFile("In4", "land_outside.in4"));
                driver.Get<TabControl>("tabControl").SelectedIndex = 2;
                GISControl gis = driver.Get<GISControl>("gisControl");
                string[] in4Boxes = LegendLayers(gis).SelectMany(i => ((GeoLayer)i.Layer).Objects).Select(BoxText).ToArray();
                driver.Click("convertToolStripButton_Click");
                driver.Click("toolStripGISButtonXmlMap_Click");

                // Zone, quarter, the parcel and its two lands lie where the IN4 map draws them.
                Assert.Equal(in4Boxes.Take(5), LegendLayers(gis).Take(4).SelectMany(i => ((GeoLayer)i.Layer).Objects).Select(BoxText));
                driver.Click("toolStripGISButtonCheckGeometry_Click");
                GeometryError error = Assert.IsType<GeometryError>(Assert.Single(((IList)driver.Get<GridControl>("gridControlGeometryErrors").DataSource).Cast<object>()));
                Assert.Equal("Частина угіддя земельної ділянки '002' знаходиться за межами земельної ділянки '0045'", error.Description);
                Assert.Equal(200, Math.Abs(error.GeoObject.BoundingBox.Width * error.GeoObject.BoundingBox.Height), 3);
            });
        }

        private static string BoxText(GeoObject geoObject)
        {
            GeoRectangle box = geoObject.BoundingBox;
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:F2} {1:F2} {2:F2} {3:F2}", box.Left, box.Top, box.Right, box.Bottom);
        }

        private static List<LegendItem> LegendLayers(GISControl gis)
        {
            return ((GroupLegendItem)gis.Legend.Items[0]).Items.Cast<LegendItem>().Where(i => i.Name != "Помилки").ToList();
        }

        private static object Source(LegendItem item)
        {
            return ((In4ToXmlProcessing.IN4GeoObjectAttributes)((GeoLayer)item.Layer).Objects[0].Attributes).Source;
        }

        /// <summary>Unticks a layer's box in the legend, as a mouse click does.</summary>
        private static void ClickLegendCheckBox(MainFormDriver driver, LegendItem item)
        {
            LegendControl legend = driver.Get<LegendControl>("legendControl");
            TreeView tree = (TreeView)typeof(LegendControl).GetField("treeView", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(legend);
            TreeNode node = Nodes(tree.Nodes).Single(n => n.Tag == item);
            node.Checked = !node.Checked;
            typeof(LegendControl).GetMethod("treeView_AfterCheck", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(legend, new object[] { tree, new TreeViewEventArgs(node, TreeViewAction.ByMouse) });
            Application.DoEvents();
        }

        /// <summary>Notes the items offered, picks the one that starts with the element name and presses OK.</summary>
        private static bool ChooseInSelectElementForm(Form dialog, string name, List<string> offered)
        {
            if (!(dialog is SelectElementForm))
                return false;
            ComboBox list = All(dialog).OfType<ComboBox>().Single();
            offered.AddRange(list.Items.Cast<string>());
            list.SelectedItem = list.Items.Cast<string>().First(item => item.StartsWith(name));
            All(dialog).OfType<Button>().Single(b => b.DialogResult == DialogResult.OK).PerformClick();
            return true;
        }

        /// <summary>The value editors on panel1, one a row.</summary>
        private static List<Control> Rows(MainFormDriver driver)
        {
            List<Control> rows = driver.Get<List<Control>>("_listElementControls");
            Assert.All(rows, row => Assert.Same(driver.Get<Panel>("panel1"), row.Parent));
            return rows;
        }

        private static string DataFile(string part, string name)
        {
            return Path.Combine(Path.GetDirectoryName(typeof(MainFormXmlMapTests).Assembly.Location), "Data", part, name);
        }

        /// <summary>Selects a node as a click does: BeforeSelect, then AfterSelect.</summary>
        private static void Select(TreeView tree, TreeNode node)
        {
            tree.SelectedNode = node;
            Application.DoEvents();
        }

        private static TreeNode Find(TreeView tree, string name)
        {
            return Nodes(tree.Nodes).First(n => n.Tag is XElement && ((XElement)n.Tag).Name.LocalName == name);
        }

        private static IEnumerable<TreeNode> Nodes(TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes)
            {
                yield return node;
                foreach (TreeNode child in Nodes(node.Nodes))
                    yield return child;
            }
        }

        private static IEnumerable<Control> All(Control control)
        {
            foreach (Control child in control.Controls)
            {
                yield return child;
                foreach (Control grandChild in All(child))
                    yield return grandChild;
            }
        }
    }
}
