using System;
using System.Drawing;
using System.Windows.Forms;

using ToolManager.STLViewer.BatuGL;
using ToolManager.STLViewer.Mouse_Orbit;

using OpenTK.Graphics.OpenGL;

using ToolManager.STLViewer.STL_Tools;
using ToolManager.STLViewer.STL_Viewer.STL_Tools;

namespace ToolManager.STLViewer
{
    public partial class STLViewerMainControl : UserControl
    {
        bool monitorLoaded = false;
        private PositionMarker OrigoMarker;
        private PositionMarker GagepointMarker;
        private double gagepointZ = 0.0;

        private STL Model;

        public bool showGagepointMarker = false;

        Orbiter orb;
        private const float kScaleFactor = 5.0f;
        private const float kCadCamRotDeg = -90.0f;

        public string lastLoadedPath;

        public STLViewerMainControl()
        {
            InitializeComponent();
            orb = new Orbiter();

            // Buttons, wheel and keys go straight to the orbiter.
            GL_Monitor.MouseDown += orb.Control_MouseDownEvent;
            GL_Monitor.MouseUp += orb.Control_MouseUpEvent;
            GL_Monitor.MouseWheel += orb.Control_MouseWheelEvent;
            GL_Monitor.KeyPress += orb.Control_KeyPress_Event;

            this.DoubleBuffered = true;
        }

        public void InitializeMount(string mount_file_path, float x, float y, float z)
        {
            lastLoadedPath = mount_file_path;

            int ToRGBScale(double val)
            {
                return Convert.ToInt32(val * 255);
            }

            // ToRGBScale maps 0..1 to 0..255, so 0.4 gives 102 and 0.08 gives 20. Inputs above 1
            // exceed 255, and FromArgb throws on those.
            Color mountColor = Color.FromArgb(255, Color.FromArgb(ToRGBScale(0.08), ToRGBScale(0.4), ToRGBScale(0.4)));
            OrigoMarker = new PositionMarker("", Color.Red, new Vector3(x, y, z));
            // Both markers start at the mount position; the gage marker's z is replaced at paint
            // time.
            GagepointMarker = new PositionMarker("", Color.Black, new Vector3(x, y, z));
            // The zero offset leaves the file's vertices where they are.
            Model = new STL(mount_file_path, mountColor, new Vector3(0f, 0f, 0f));


            LoadModels();
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);

            // Enable double buffering
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.UpdateStyles();
        }
        
        public void CloseViewer()
        {
            if (components != null)
            {
                components.Dispose();
                components = null;
            }

            // Clean up GLControl
            if (GL_Monitor != null)
            {
                GL_Monitor.Visible = false;
                GL_Monitor.Paint -= GL_Monitor_Paint;
                GL_Monitor.Load -= GL_Monitor_Load;
                GL_Monitor.MouseDown -= orb.Control_MouseDownEvent;
                GL_Monitor.MouseUp -= orb.Control_MouseUpEvent;
                GL_Monitor.MouseWheel -= orb.Control_MouseWheelEvent;
                GL_Monitor.KeyPress -= orb.Control_KeyPress_Event;
                // Makes this control's context current so the unbinding below acts on it before
                // disposal.
                GL_Monitor.MakeCurrent();


                this.CleanupOpenGLResources();

                GL_Monitor.Dispose();
                GL_Monitor = null;
            }

            // Clean up STLViewer
            if (orb != null)
            {
                orb = null;
            }

            // Dispose other resources if needed
            base.Dispose(true);

            // Cleanup STL models
            if (monitorLoaded && OrigoMarker != null && Model != null)
            {
                OrigoMarker = null;
                GagepointMarker = null;
                Model = null;

                monitorLoaded = false;
            }
        }
        private void CleanupOpenGLResources()
        {
            GL.BindBuffer(BufferTarget.ArrayBuffer, 0);
            GL.BindVertexArray(0);
        }

        private void DrawTimer_Tick(object sender, EventArgs e)
        {
            // Mouse movement is polled here every 25 ms in screen coordinates, because MouseMove
            // is not passed to the orbiter.
            orb.UpdateOrbiter(MousePosition.X, MousePosition.Y);
            GL_Monitor.Invalidate();
        }

        private void GL_Monitor_Load(object sender, EventArgs e)
        {
            GL_Monitor.AllowDrop = true;
            monitorLoaded = true;

            GL.ClearColor(System.Drawing.Color.Brown);
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            Batu_GL.Configure(GL_Monitor, Batu_GL.Ortho_Mode.CENTER);
        }

        private void ConfigureLightingBase(Color modelColor)
        {
            // Enable lighting and the light source, light0
            GL.Enable(EnableCap.Lighting);
            GL.Enable(EnableCap.Light0);

            // Set the shading model to smooth shading
            GL.ShadeModel(ShadingModel.Smooth);

            // Set up ambient, diffuse, and specular components for light0
            float[] ambientLight = { 0.1f, 0.1f, 0.1f, 1.0f };
            float[] diffuseLight = { 1.0f, 1.0f, 1.0f, 1.0f };
            float[] specularLight = { 0.3f, 0.3f, 0.3f, 1.0f };
            GL.Light(LightName.Light0, LightParameter.Ambient, ambientLight);
            GL.Light(LightName.Light0, LightParameter.Diffuse, diffuseLight);
            GL.Light(LightName.Light0, LightParameter.Specular, specularLight);

            // Enable color material
            GL.Enable(EnableCap.ColorMaterial);
            GL.ColorMaterial(MaterialFace.FrontAndBack, ColorMaterialParameter.Diffuse);

            // Set material properties
            GL.Material(MaterialFace.FrontAndBack, MaterialParameter.Specular, specularLight);
            GL.Material(MaterialFace.FrontAndBack, MaterialParameter.Shininess, 24.0f); // Adjust the shininess as desired

            // Enable normalization of normals
            GL.Enable(EnableCap.Normalize);

            // Use an infinite viewpoint for specular highlights
            GL.LightModel(LightModelParameter.LightModelLocalViewer, 0);

            // Set the light direction (directional light)
            float[] lightPosition = { 0.0f, 0.0f, 1.0f, 0.0f };
            GL.Light(LightName.Light0, LightParameter.Position, lightPosition);
        }

        private void GL_Monitor_Paint(object sender, PaintEventArgs e)
        {
            // monitorLoaded is set only by the GL control's Load handler, so nothing is drawn
            // before its context is ready.
            if (!monitorLoaded)
                return;

            bool modelIsLoaded = Model != null && Model.ModelVAO.parameterArray.Length > 0;

            // If either the current STL model or the position markers are not found, don't draw anything
            if (Model == null || Model.ModelVAO.parameterArray.Length == 0 || OrigoMarker == null || GagepointMarker == null)
                return;

            // Determine if the current STL model and the position markers are overlapping.
            bool overlapping = false;
            // Only the MinPos and MaxPos corners of each marker are tested, so a marker that
            // crosses the model with neither corner inside counts as not overlapping.
            overlapping |= STLManipulator.PointInsideSTL(OrigoMarker.MinPos, Model.ModelVAO.parameterArray) || STLManipulator.PointInsideSTL(OrigoMarker.MaxPos, Model.ModelVAO.parameterArray);

            if (showGagepointMarker)
                overlapping |= STLManipulator.PointInsideSTL(GagepointMarker.MinPos, Model.ModelVAO.parameterArray) || STLManipulator.PointInsideSTL(GagepointMarker.MaxPos, Model.ModelVAO.parameterArray);

            // Set the color of the marker to be the same as the current model, if overlapping.
            Color color = overlapping ? Model.Color : OrigoMarker.Color;

            // Set on every paint so the model turns opaque again as soon as the overlap ends.
            Model.ModelVAO.alpha = overlapping ? 0.75 : 1.00;

            // The pan and rotations below multiply onto the current matrix, so each frame depends
            // on this call to start from a fresh one.
            Batu_GL.Configure(GL_Monitor, Batu_GL.Ortho_Mode.CENTER);
            ConfigureLightingBase(color);
            // Pan is issued before the rotations, so it moves the view along screen axes whatever
            // the current orientation is.
            GL.Translate(orb.PanX, orb.PanY, 0);

            // Rotate our view using the current orientation data
            GL.Rotate(orb.orbitStr.angle, orb.orbitStr.ox, orb.orbitStr.oy, orb.orbitStr.oz);

            // Tilt back the camera to look downwards towards STL model.
            GL.Rotate(kCadCamRotDeg, 1.0f, 0.0f, 0.0f);
            
            // Scale and centring stay inside this push/pop, while pan and rotation sit outside it.
            GL.PushMatrix();

            // Scale our drawings by a certain factor.
            float sf = orb.scaleVal * kScaleFactor;
            GL.Scale(sf, sf, sf);

            // Our camera should look at the model, which is located at the origo. Get the model to where the camera is looking at.

            // If model is not loaded yet, use the dimensions of the origo marker.
            Vector3 minPos = modelIsLoaded ? Model.MinPos : OrigoMarker.MinPos;
            Vector3 maxPos = modelIsLoaded ? Model.MaxPos : OrigoMarker.MaxPos;

            Vector3 center = (minPos + maxPos) * 0.5f;

            // The model centre is moved onto the rotation pivot so orbiting spins around the
            // model. For example, min (0,0,0) and max (10,20,40) give centre (5,10,20), which is
            // translated by (-5,-10,-20). This comes after the scale, so the offset is in model
            // units.
            GL.Translate(-center.x, -center.y, -center.z);

            // Draw the position origo marker. 
            OrigoMarker.ModelVAO.Draw();

            // Draw the gage point marker.
            if (showGagepointMarker)
            {
                // Only z follows SetGagePointPositionMarker; x and y keep the marker's current
                // offset. It is reapplied on every paint, so the latest z is always used.
                GagepointMarker.SetSTLOrigin(GagepointMarker.Offset.x, GagepointMarker.Offset.y, (float)gagepointZ);
                GagepointMarker.ModelVAO.Draw();
            }

            // Draw the STL model, if loaded.
            if (modelIsLoaded)
                Model.ModelVAO.Draw();

            GL.PopMatrix();

            // The timer invalidates every 25 ms, so this runs about 40 times a second.
            GL_Monitor.SwapBuffers();
        }

        public void LoadModels()
        {
            // Each call returns true on failure, not on success.
            bool errFile = LoadModelVerticesFromFile(Model);
            bool errOrigo = LoadModelVerticesFromBytes(OrigoMarker);
            bool errGagepoint = LoadModelVerticesFromBytes(GagepointMarker);

            // If any error occured during processing of vertices, copying variables or reading the model file
            // set the models to null so that they are not shown. This completely removes the model, and it has to be reloaded.
            if (errFile || errOrigo || errGagepoint)
            {
                Model = null;
                OrigoMarker = null;
                GagepointMarker = null;

                return;
            }

            // Reset our orientation, pan & scale values.
            orb.Reset_Orientation();
            orb.Reset_Pan();
            orb.Reset_Scale();
        }

        private bool LoadModelVerticesFromBytes(STL stl)
        {
            TriangleMesh[] meshArray = new TriangleMesh[0];

            // Both markers always use the same embedded mesh, never a file.
            meshArray = STLReader.ReadByteArray(PositionViewerModelData.PositionViewerModelData.model_stl);

            return LoadModelVertices(stl, meshArray);
        }

        private bool LoadModelVerticesFromFile(STL stl)
        {
            TriangleMesh[] meshArray = new TriangleMesh[0];

            STLReader stlReader = new STLReader(stl.Path);
            meshArray = stlReader.ReadFile();

            // Return if the model file failed to load.
            if (stlReader.Get_Process_Error())
            {
                return true;
            }

            return LoadModelVertices(stl, meshArray);
        }

        /// <summary>
        /// Returns true for a null or empty mesh and leaves stl unchanged in that case.
        /// </summary>
        private bool LoadModelVertices(STL stl, TriangleMesh[] meshArray)
        {
            // Return if the mesh data is invalid.
            bool IsInvalid = (meshArray == null || meshArray.Length == 0);

            // Only load model if the meshArray has vertices.
            if (!IsInvalid)
            {
                float[] _tempParamArray = STLExport.Get_Mesh_Vertices(meshArray);
                float[] _tempNormalArray = STLExport.Get_Face_Normals(meshArray);
                float[] translatedArray = STLManipulator.TranslateSTL(_tempParamArray, stl.Offset);

                // Assign the translated vertices to the model.
                stl.ModelVAO = new Batu_GL.VAO_TRIANGLES()
                {
                    parameterArray = translatedArray,
                    normalArray = _tempNormalArray,
                    color = stl.Color,
                    alpha = 1.0
                };

                // Calculate the dimensions of the vertices.
                Vector3 minPos = STLReader.GetMinMeshPosition(meshArray);
                Vector3 maxPos = STLReader.GetMaxMeshPosition(meshArray);

                // Check if we are dealing with a position marker.
                if (stl is PositionMarker marker)
                {
                    // Keeps the untranslated vertices and shares the same normal array instance as
                    // ModelVAO.
                    marker.OriginalModelVAO = new Batu_GL.VAO_TRIANGLES()
                    {
                        parameterArray = _tempParamArray,
                        normalArray = _tempNormalArray,
                        color = marker.Color,
                        alpha = 1.0
                    };

                    // For markers the limits come from the translated vertices, so they include
                    // the marker offset. The model keeps the mesh limits as read.
                    minPos = STLManipulator.GetMinVector(translatedArray);
                    maxPos = STLManipulator.GetMaxVector(translatedArray);
                }

                // Update the position limits.
                stl.UpdatePositionLimits(minPos, maxPos);
            }

            return IsInvalid;
        }

        private Vector3 CalculateModelCenter(Vector3 minPos, Vector3 maxPos)
        {
            // Add the position limits together, and half the value. The result is the center coordinates of a model.
            return (minPos + maxPos) / 2;
        }

        public void SetMountPositionMarker(double x, double y, double z)
        {
            // The markers are null until InitializeMount runs, and again after a failed load.
            if (OrigoMarker != null)
                OrigoMarker.SetSTLOrigin(x, y, z);
        }

        public void SetGagePointPositionMarker(double z)
        {
            // Only stored here; it takes effect at the next paint, and only while
            // showGagepointMarker is true.
            this.gagepointZ = z;
        }

        public void SetDimensions(int width, int height)
        {
            GL_Monitor.Size = new Size(width, height);
        }

        public System.Drawing.Point GetDrawingPoint()
        {
            return GL_Monitor.Location;
        }

        public void SetDrawingPoint(int x = 0, int y = 32)
        {
            // The defaults place the view at (0,32).
            GL_Monitor.Location = new System.Drawing.Point(x, y);
        }

        public Vector3 GetModelDimensions()
        {
            if (Model == null || Model.ModelVAO == null || Model.ModelVAO.parameterArray == null)
                return new Vector3(0.0f, 0.0f, 0.0f);

            // Gives the extent on each axis, so min (-5,0,0) and max (5,20,40) give (10,20,40).
            return Model.MaxPos - Model.MinPos;
        }

        public Vector3 GetMaxPos()
        {
            if (Model == null)
                return new Vector3(0.0f, 0.0f, 0.0f);

            return Model.MaxPos;
        }

        public Vector3 GetMinPos()
        {
            if (Model == null)
                return new Vector3(0.0f, 0.0f, 0.0f);

            return Model.MinPos;
        }

    }
}
