/*
 * Builds a menu strip with two top-level items. The first holds one entry whose Tag is passed on
 * as a form name. Clicking that entry loads an assembly by name, creates a fixed form type from it
 * and shows it as an MDI child of the form last given to CreateMenu1. mdifrm is static, so
 * CreateMenu1 must run before any click.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Reflection;

namespace connect.qita.menu
{
    public class CreateMenu
    {
        static Form mdifrm;

        public static MenuStrip CreateMenu1(Form topform)
        {
            mdifrm = topform;
            MenuStrip menu = new MenuStrip();
            ToolStripMenuItem topMenu = new ToolStripMenuItem();
            topMenu.Text = "sdfdsf";
            ToolStripMenuItem topMenu2 = new ToolStripMenuItem();
            topMenu2.Text = "Sdf";
          
           
            ToolStripMenuItem sub_topMenu = new ToolStripMenuItem();
            sub_topMenu.Tag = "退出";
            sub_topMenu.Text = "Sdf3";
            sub_topMenu.Click += new EventHandler(subMenu_Click);
            topMenu.DropDownItems.Add(sub_topMenu);
            menu.Items.Add(topMenu);
            menu.Items.Add(topMenu2);
           
            return menu;
        }

    

        private void CreateSubMenu(ref ToolStripMenuItem topMenu, int ItemID, DataTable dt)
        {
           
            }


            static void subMenu_Click(object sender, EventArgs e)
        {
              
             // The clicked item's Tag is what reaches CreateFormInstance as formName.
             string formName=((ToolStripMenuItem)sender).Tag.ToString();
            CreateFormInstance(formName);
        }
        static void CreateFormInstance(string formName)
        {
            Assembly assemb = Assembly.Load("velretia客服管理系统");


                // If the type is not found, CreateInstance returns null and setting MdiParent
                // throws.
                Form frm = (Form)assemb.CreateInstance("velretia客服管理系统.paiban.班次模拟");

            Form MDInewfrm = mdifrm;

                frm.MdiParent = MDInewfrm ;
                  frm.Show();

               // Brings the parent window forward after the child is shown.
               MDInewfrm.Activate();
        }
     
    }


}
