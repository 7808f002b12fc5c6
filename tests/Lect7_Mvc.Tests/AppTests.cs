/*
 * Drives the MVC app in memory through WebApplicationFactory's HttpClient and checks the HTML it
 * returns against the CourseList singleton that the app itself reads and changes. Expected values
 * come from that live list, not fixed data, so each test still holds after other tests have
 * edited, added or deleted courses. URLs address courses by 1-based position while the list
 * indexer is 0-based, so position p matches cl[p - 1].
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Lect7_Mvc;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using MvcSkeleton.Models;
using Xunit;

namespace Lect7_Mvc.Tests
{
    // One class, so the tests that change the shared CourseList never run at the same time.
    public class AppTests : IClassFixture<WebApplicationFactory<Startup>>
    {
        private readonly WebApplicationFactory<Startup> factory;
        private readonly HttpClient client;
        /// <summary>
        /// The app runs in the test process, so this is the same instance the controllers change
        /// and asserts on it see server-side edits directly.
        /// </summary>
        private readonly CourseList cl = CourseList.getInstance();

        public AppTests(WebApplicationFactory<Startup> factory)
        {
            this.factory = factory;
            // The factory comes from the class fixture and is shared by every test here, and this
            // client follows redirects.
            this.client = factory.CreateClient();
        }

        private Task<HttpResponseMessage> Post(string url, Dictionary<string, string> form)
        {
            return client.PostAsync(url, new FormUrlEncodedContent(form));
        }

        // The list page's row at a 1-based position, checked to show the course and to link by that position.
        private async Task AssertRow(int position, Course crs)
        {
            // Element 0 of the split is the text before any row and element 1 is the first row,
            // which holds no course, so position 1 reads element 2.
            string row = (await client.GetStringAsync("/")).Split("<tr>")[position + 1];
            Assert.Contains($"<td>{crs.Number}</td><td>{crs.Name}</td><td>{crs.Instructor}</td>", row);
            Assert.Contains($"\"/Course/Details/{position}\"", row);
            Assert.Contains($"\"/Course/Edit/{position}\"", row);
            Assert.Contains($"\"/Course/Delete/{position}\"", row);
        }

        [Fact]
        public async Task HomeAnswersPlainText()
        {
            Assert.Equal("Index invoked in HomeController", await client.GetStringAsync("/Home"));
            Assert.Equal("Index invoked in HomeController", await client.GetStringAsync("/Home/Index"));
        }

        [Fact]
        public async Task UnmatchedUrlFallsThroughToServerError()
        {
            Assert.Equal("Server Error!", await client.GetStringAsync("/Nope/Nothing"));
        }

        [Fact]
        public async Task FailingActionShowsDeveloperPageOnlyInDevelopment()
        {
            // WithWebHostBuilder starts a separate host in the given environment, and position 99
            // lies past the list, so the action throws.
            HttpResponseMessage dev = await factory.WithWebHostBuilder(b => b.UseEnvironment("Development"))
                .CreateClient().GetAsync("/Course/Details/99");
            Assert.Equal(HttpStatusCode.InternalServerError, dev.StatusCode);
            Assert.Contains("ArgumentOutOfRangeException", await dev.Content.ReadAsStringAsync());

            HttpClient prod = factory.WithWebHostBuilder(b => b.UseEnvironment("Production")).CreateClient();
            // Outside Development the exception is not turned into a page and reaches the client
            // call itself.
            await Assert.ThrowsAsync<ArgumentOutOfRangeException>(() => prod.GetAsync("/Course/Details/99"));
        }

        [Fact]
        public async Task ListShowsEveryCourseWithLinksByPosition()
        {
            for (int i = 0; i < cl.size(); i++)
            {
                // Converts the 0-based list index to the 1-based position used in links.
                await AssertRow(i + 1, cl[i]);
            }
        }

        [Fact]
        public async Task DetailsShowsCourseAtPosition()
        {
            // Index 1 is position 2, the course the URL below addresses.
            Course crs = cl[1];
            string page = await client.GetStringAsync("/Course/Details/2");
            Assert.Contains($"Number: {crs.Number}", page);
            Assert.Contains($"Name: {crs.Name}", page);
            Assert.Contains($"Instructor: {crs.Instructor}", page);
        }

        [Fact]
        public async Task EditShowsCourseAndSavesToSamePosition()
        {
            string form = await client.GetStringAsync("/Course/Edit/2");
            Assert.Contains($"name=\"Number\" value=\"{cl[1].Number}\"", form);
            // The form carries no Id, so the post below sends none and the stored Id must survive
            // the edit.
            Assert.DoesNotContain("name=\"Id\"", form);

            HttpResponseMessage res = await Post("/Course/Edit/2", new Dictionary<string, string>
                { ["Number"] = "CSE681", ["Name"] = "Software Modeling", ["Instructor"] = "Fawcett" });
            // After the redirect is followed, RequestUri is the final address, so "/" shows the
            // action sent the browser back to the list.
            Assert.Equal("/", res.RequestMessage.RequestUri.AbsolutePath);
            await AssertRow(2, new Course { Number = "CSE681", Name = "Software Modeling", Instructor = "Fawcett" });
        }

        [Fact]
        public async Task CreateOffersUnusedIdAfterDeleteAndAddsCourseLast()
        {
            await client.GetAsync("/Course/Delete/1");
            // For example, with Ids 1, 2, 3 and the first deleted, 2 and 3 remain and the form
            // must offer 4.
            int next = cl.Max(c => c.Id) + 1;
            // Captured before the post, because the new course is expected to be appended as the
            // last row.
            int position = cl.size() + 1;
            Assert.Contains($"name=\"Id\" value=\"{next}\"", await client.GetStringAsync("/Course/Create"));

            HttpResponseMessage res = await Post("/Course/Create", new Dictionary<string, string>
                { ["Id"] = next.ToString(), ["Number"] = "CSE784", ["Name"] = "Capstone", ["Instructor"] = "Hartwell" });
            Assert.Equal("/", res.RequestMessage.RequestUri.AbsolutePath);
            Assert.Equal(position, cl.size());
            await AssertRow(position, new Course { Number = "CSE784", Name = "Capstone", Instructor = "Hartwell" });
            Assert.Equal(next, cl[position - 1].Id);
        }

        [Fact]
        public async Task DeleteRemovesRowAndLinksFollowPositions()
        {
            int count = cl.size();
            Course second = cl[1];
            HttpResponseMessage res = await client.GetAsync("/Course/Delete/1");
            Assert.Equal("/", res.RequestMessage.RequestUri.AbsolutePath);
            Assert.Equal(count - 1, cl.size());
            Assert.Same(second, cl[0]);
            await AssertRow(1, second);
            Assert.Contains($"Name: {second.Name}", await client.GetStringAsync("/Course/Details/1"));

            // A position past the end leaves the list unchanged and is not expected to throw.
            await client.GetAsync("/Course/Delete/99");
            Assert.Equal(count - 1, cl.size());
            Assert.Same(second, cl[0]);

            await Post("/Course/Edit/1", new Dictionary<string, string>
                { ["Number"] = "CSE681", ["Name"] = "Software Modeling", ["Instructor"] = "Fawcett" });
            // The edit replaced the fields at position 1 but kept the Id of the course already
            // there.
            Assert.Equal(second.Id, cl[0].Id);
        }
    }
}
